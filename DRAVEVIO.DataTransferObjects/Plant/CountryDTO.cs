using System;

namespace DRAVEVIO.DataTransferObjects.Plant
{
    /// <summary>
    /// country model
    /// </summary>
    public class CountryDTO
    {
        /// <value> Country ID</value>
        public int countryID { get; set; }

        /// <value>Country Name</value>
        public string countryName { get; set; }

        /// <value> 3 Char ISO country code</value>
        public string countryCode { get; set; }

    }
}
