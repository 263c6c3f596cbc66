using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Plant
{
    /// <summary>
    /// Plant fields shared by add, edit and response. Only plantName is required, and it is capped
    /// at 50 characters.
    /// </summary>
    public abstract class PlantBaseDTO : BaseDTO
    {
        /// <value>Plant Name of the Asset</value>
        [Required]
        [MaxLength(50)]
        public string plantName { get; set; }

        /// <value>Politalpin number of the community where plant located</value>
        public string pinNumber { get; set; }

        /// <value>Industry Type ID</value>
        public int? industryTypeID { get; set; }

        public string country { get; set; }

        public string countryCode { get; set; }

        public string city { get; set; }

        public string address { get; set; }

        /// <summary>
        /// Coordinates are strings here, unlike the decimal? coordinates in the power train site
        /// DTOs.
        /// </summary>
        public string locationLatitude { get; set; }

        public string locationLongitude { get; set; }

        public string siteIdentifier { get; set; }
    }
}
