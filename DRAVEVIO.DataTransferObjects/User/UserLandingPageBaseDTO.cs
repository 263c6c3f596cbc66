namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// Shared by request and response; only the response adds the page URL.
    /// </summary>
    public abstract class UserLandingPageBaseDTO: BaseDTO
    {
        /// <summary>
        /// Friendly name for user's landing page
        /// </summary>
        public string configurationName { get; set; }

        /// <summary>
        /// Unique identifier for landing page
        /// </summary>
        public int landingPageID { get; set; }
    }
}
