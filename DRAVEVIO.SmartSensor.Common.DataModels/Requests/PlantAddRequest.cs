using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// Structure used to create a new plant for an Organization.
    /// </summary>
    public class PlantAddRequest
    {
        /// <summary>
        /// Name of the Plant.
        /// </summary>
        [Required]
        public string PlantName { get; set; }
        
        /// <summary>
        /// Either the DRAVEVIO Pin number, Customer ID or serial number for the equipment installed at the plant.
        /// </summary>
        public string PinNumber { get; set; }
        
        /// <summary>
        /// ID of the type of industry.
        /// </summary>
        public int? IndustryTypeID { get; set; }
        
        /// <summary>
        /// Country of the plant.
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// CountryCode of the plant.
        /// </summary>
        [Required]
        public string CountryCode { get; set; }

        /// <summary>
        /// City of the Plant.
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Address / Street of the Plant.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// With DefaultValueHandling.Ignore, a null latitude or longitude is left out of the
        /// serialized JSON rather than written as null.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string LocationLatitude { get; set; }
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string LocationLongitude { get; set; }

        /// <summary>
        /// Has no JsonProperty setting, so a null value is written out as null.
        /// </summary>
        public string UniqueID { get; set; }

        /// <summary>
        /// A plain int with no Required attribute, so an unset organization is sent as 0.
        /// </summary>
        public int OrganizationID { get; set; }

        public string SiteIdentifier { get; set; }
    }
}
