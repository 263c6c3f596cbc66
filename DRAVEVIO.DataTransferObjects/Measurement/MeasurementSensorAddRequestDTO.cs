using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// An upload addressed to a sensor by its type ID and an optional serial number.
    /// </summary>
    public class MeasurementSensorAddRequestDTO : MeasurementBaseAddRequestDTO
    {
        /// <value> Serial number of sensor </value>
        public string sensorIdentifier { get; set; }

        /// <value>Sensor Type ID</value>
        [Required]
        public int sensorTypeID { get; set; }
    }
}
