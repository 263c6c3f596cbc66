namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests
{
    /// <summary>
    /// Built by AuthenticateProcessor from the device's Name and ConnectionPasskey.
    /// </summary>
    public class MSRLoginRequest
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
