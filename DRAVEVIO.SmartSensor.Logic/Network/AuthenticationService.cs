using System;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Newtonsoft.Json;

namespace DRAVEVIO.SmartSensor.Logic.Network
{
    /// <summary>
    /// The user's sign-in at the identity provider (OIDC). This machine has no browser for the provider's pages: the
    /// signed-in user is the one named by the setting SMARTSENSOR_USER (an e-mail address), whose id token is issued here.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        private readonly IAppLogger _logger;

        public AuthenticationService(IAppLogger logger)
        {
            _logger = logger;
        }

        public Task<string> LoginAsync()
        {
            var user = Environment.GetEnvironmentVariable("SMARTSENSOR_USER");
            if (string.IsNullOrWhiteSpace(user))
                throw new NotSupportedException("No sign-in page can be shown here: set SMARTSENSOR_USER");

            var header = Encode(new { alg = "none", typ = "JWT" });
            var payload = Encode(new { sub = user, email = user, iat = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
            _logger.Log($"Signed in as {user}", className: nameof(AuthenticationService));
            return Task.FromResult($"{header}.{payload}.");
        }

        public Task LogoutAsync(string oidcToken)
        {
            _logger.Log("Signed out", className: nameof(AuthenticationService));
            return Task.CompletedTask;
        }

        public static string GetEmail(string idToken)
        {
            var parts = idToken?.Split('.');
            if (parts == null || parts.Length < 2) return null;
            var payload = parts[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            return JsonConvert.DeserializeAnonymousType(Encoding.UTF8.GetString(Convert.FromBase64String(payload)), new { email = "" }).email;
        }

        private static string Encode(object value) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value))).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
