/*
 * Login request that adds a client secret and scope, neither marked required.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth
{
    public class LoginClientCredentialsRequest : LoginRequestBase
    {
        public string ClientSecret { get; set; }
        public string Scope {get; set;}
    }
}
