namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// Adds the page URL, which the request type does not carry.
    /// </summary>
    public class UserLandingPageResponseDTO: UserLandingPageBaseDTO
    {
        /// <summary>
        /// The URL  of the landing page which the user intends to default to
        /// </summary>
        public string landingPageValue { get; set; }
    }
}
