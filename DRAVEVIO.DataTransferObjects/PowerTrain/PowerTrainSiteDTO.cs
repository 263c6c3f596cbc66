/*
 * Site attached to a power train: IDs, identifier, name, coordinates and country; it does not
 * extend BaseDTO.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class PowerTrainSiteDTO
    {
        /// <summary>
        /// siteId is a non-nullable int, so [Required] is met even when the value is zero.
        /// </summary>
        [Required]
        public int siteId { get; set; }
        public int plantId { get; set; }
        public string siteIdentifier { get; set; }
        public string siteName { get; set; }
        public decimal? latitude { get; set; }
        public decimal? longitude { get; set; }
        public string country { get; set; }
        public string countryCode { get; set; }
    }
}
