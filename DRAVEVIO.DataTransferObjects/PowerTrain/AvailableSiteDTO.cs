/*
 * Site listing entry: identifier, name, decimal coordinates and country code, plus a plant ID that
 * may be null.
 */
namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class AvailableSiteDTO
    {
        public string siteIdentifier { get; set; }
        public int? plantID { get; set; }
        public string siteName { get; set; }
        public decimal? latitude { get; set; }
        public decimal? longitude { get; set; }
        public string countryCode { get; set; }
    }
}
