namespace DRAVEVIO.DataTransferObjects.Subscription
{
    /// <summary>
    /// Minimal API reference; ApiExtendedResponseDTO adds verb, path and description.
    /// </summary>
    public class ApiResponseDTO : BaseDTO
    {
        /// <summary>
        /// Identifier for API
        /// </summary>
        public int apiID { get; set; }

        /// <summary>
        /// Name of API
        /// </summary>
        public string apiName { get; set; }
    
    }
}
