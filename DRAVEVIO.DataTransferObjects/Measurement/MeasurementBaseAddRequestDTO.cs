using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// Common upload fields. measurementTakenOn and uniqueID are required; device, version fields
    /// and trend data are optional. Subclasses add the asset or sensor the data belongs to.
    /// </summary>
    public class MeasurementBaseAddRequestDTO : BaseDTO
    {
        /// <value> Device unique id</value>
        public string deviceUID { get; set; }

        /// <value> PDD measurement taken date </value>
        [Required]
        public DateTime measurementTakenOn { get; set; }

        /// <value> Unique ID of measurement, it is IMEI or $EIM::SAP GUID FOR JSON</value>
        [Required]
        public string uniqueID { get; set; }

        /// <value> PDD sw version </value>
        public string firmwareVersion { get; set; }

        /// <value> PDD sw version </value>
        public string applicationVersion { get; set; }

        /// <value> Trend Measurement Values</value>
        public IList<TrendMeasurementRequestDTO> trendData { get; set; }
    }
}
