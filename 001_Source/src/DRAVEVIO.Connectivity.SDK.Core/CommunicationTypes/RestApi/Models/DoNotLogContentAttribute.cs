using Refit;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi.Models
{
    class DoNotLogContentAttribute : HeadersAttribute
    {
        public const string HeaderKey = "DoNotLogContent";
        public DoNotLogContentAttribute() : base($"{HeaderKey}: true")
        {
        }
    }
}
