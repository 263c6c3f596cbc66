/*
 * Persists the login session and identity values in local storage under fixed string keys. Every
 * get and set goes straight through to storage. Setting AuthSession also raises OnSessionChanged
 * with the new value.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public class SessionStore :  ISessionStore
    {
        private readonly ILocalStorage _localStorage;

        public SessionStore(ILocalStorage localStorage)
        {
            _localStorage = localStorage;
        }

        public LoginResponse AuthSession
        {
            // These key strings are what is stored on the device. Changing one makes existing
            // saved values unreachable.
            get => _localStorage.GetData<LoginResponse>("AuthSession");
            set
            {
                _localStorage.PutData("AuthSession", value);
                // Fires after the value is stored, so handlers that read AuthSession see the new
                // session.
                OnSessionChanged?.Invoke(value);
            }
        }

        public string OidcToken
        {
            get => _localStorage.GetData<string>("OidcToken");
            set => _localStorage.PutData("OidcToken", value);
        }

        public string EmailAddress
        {
            // The email address is stored under the "UserName" key.
            get => _localStorage.GetData<string>("UserName");
            set => _localStorage.PutData("UserName", value);
        }

        public string DeviceUid
        {
            get => _localStorage.GetData<string>("DeviceUid");
            set => _localStorage.PutData("DeviceUid", value);
        }

        public string ClientId
        {
            get => _localStorage.GetData<string>("ClientId");
            set => _localStorage.PutData("ClientId", value);
        }

        /// <summary>
        /// Writes null to storage directly rather than through the AuthSession setter, so
        /// OnSessionChanged is not raised on clear.
        /// </summary>
        public void ClearSession() => _localStorage.PutData<LoginResponse>("AuthSession", null);

        public event SessionChangeEventHandler OnSessionChanged;
    }
}
