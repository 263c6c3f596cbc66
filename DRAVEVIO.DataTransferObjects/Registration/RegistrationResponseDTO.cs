namespace DRAVEVIO.DataTransferObjects.Registration
{
    /// <summary>
    /// RegistrationResponseDTO class
    /// </summary>
    public class RegistrationResponseDTO : BaseDTO
    {
        /// <value> Message from Access Point </value>
        public string Message { get; set; }
        /// <value> Access Point HTTP Response Code </value>
        public int Status { get; set; }
    }
}
