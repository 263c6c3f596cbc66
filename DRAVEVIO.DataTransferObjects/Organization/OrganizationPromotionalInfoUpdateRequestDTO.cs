namespace DRAVEVIO.DataTransferObjects.Organization
{
    /// <summary> 
    /// Class <c>OrganizationPromotionalInfoUpdateRequestDTO</c> models the organization controller's promotional info update request attributes.
    /// Inherits from BaseDTO
    /// </summary>
    public class OrganizationPromotionalInfoUpdateRequestDTO : BaseDTO
    {
        /// <summary>
        /// organization promotional title
        /// </summary>
        public string promotionalTitle { get; set; }

        /// <summary>
        /// organization promotional text
        /// </summary>
        public string promotionalContent { get; set; }

        /// <summary>
        /// base 64 coded organization logo image
        /// </summary>
        public string logoImageContent { get; set; }

        /// <summary>
        /// logo image content/mime type - eg. “data: image/jpeg 
        /// </summary>
        public string logoImageContentType { get; set; }
    }
}
