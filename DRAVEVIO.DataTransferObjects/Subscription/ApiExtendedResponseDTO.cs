namespace DRAVEVIO.DataTransferObjects.Subscription
{
    /// <summary>
    /// Adds the HTTP verb, the unparameterized path and a description to the API ID and name.
    /// </summary>
    public class ApiExtendedResponseDTO : ApiResponseDTO
    {
        /// <summary>
        /// A value of "GET","PUT","POST","DELETE"
        /// </summary>
        public string verb { get; set; }

        /// <summary>
        /// Fixed API Path without parametrized values
        /// </summary>
        public string path { get; set; }

        /// <summary>
        /// Description of the API
        /// </summary>
        public string description { get; set; }
    }
}
