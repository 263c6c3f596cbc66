/*
 * Sends a list of feature values for one sensor, identified by its identifier and type ID.
 */
using DRAVEVIO.DataTransferObjects.Validations;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
   public class SensorFeatureRequestDTO : BaseDTO
    {
        [Required]
        public string sensorIdentifier { get; set; }
        /// <summary>
        /// An int is never null, so an omitted type ID arrives as 0 and still passes Required.
        /// </summary>
        [Required]
        public int sensorTypeID { get; set; }
        [Required]
        public IList<SensorFeatureValueRequestDTO> features { get; set; }
    }
}
