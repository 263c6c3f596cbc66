namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses
{
    /// <summary>
    /// AuthenticateProcessor stores Token on the transporter. A null or empty token counts as a
    /// failed login.
    /// </summary>
    public class MSRLoginResponse
    {
        public string Token { get; set; }
    }
}
