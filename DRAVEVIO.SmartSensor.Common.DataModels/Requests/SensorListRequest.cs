using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// Structure used to post a list of sensors.
    /// </summary>
    public class SensorListRequest
    {
        /// <summary>
        /// Type of sensor that is being used.
        /// </summary>
        [Required]
        public int SensorTypeID { get; set; }

        /// <summary>
        /// Unique identifier of the sensor.
        /// </summary>
        [Required]
        public List<string> SensorIdentifiers { get; set; }
    }
}
