using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class Bearing
    {
        /// <summary>
        /// Kept as text, so letters and leading zeros survive.
        /// </summary>
        public string BearingNo { get; set; }
        public BearingManufacturerDetails ManufacturerDetails { get; set; }
    }
}
