namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// When nothing is set, hasUpdate reads false and applicationURL is null.
    /// </summary>
    public class ApplicationUpdateResponseDTO : BaseDTO
    {
        /// <summary>
        /// shows if there is an update for the application or not
        /// </summary>
        public bool hasUpdate { get; set; }
        /// <summary>
        /// gets the url of the new version of the application
        /// </summary>
        public string applicationURL { get; set; }
    }
}
