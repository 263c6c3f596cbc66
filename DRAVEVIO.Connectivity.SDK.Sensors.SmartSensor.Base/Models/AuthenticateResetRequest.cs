namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// Contains Old password and new Password to reset the secret key in senosr 
    /// </summary>
	public class AuthenticateResetRequest
	{
        /// <summary>
        /// Old password.
        /// </summary>
		/// <value>The old password.</value>
		public short OldPassword {get;set;}
		
        /// <summary>
        /// New password.
        /// </summary>
		/// <value>The new password.</value>
		public short NewPassword { get; set; }
	}
}
