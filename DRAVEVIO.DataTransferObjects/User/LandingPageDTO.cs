namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// Same ID and URL members as UserLandingPageResponseDTO, without configurationName.
    /// </summary>
    public class LandingPageDTO: BaseDTO
    {
        /// <summary>
        /// Unique identifier for landing page
        /// </summary>
        public int landingPageID { get; set; }

        /// <summary>
        /// The URL  of the landing page which the user intends to default to
        /// </summary>
        public string landingPageValue { get; set; }
    }
}
