/*
 * Carries a sensor identifier, type ID, firmware version, a subscription update flag and the
 * configuration profile IDs for a replacement.
 */
using DRAVEVIO.DataTransferObjects.Validations;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorReplaceRequestDTO : BaseDTO
    {
        public string sensorIdentifier { get; set; }
        public int sensorTypeID { get; set; }
        public string firmwareVersion { get; set; }
        public bool updateSubscription { get; set; }
        /// <summary>
        /// Only this list is marked Required; a null list fails, while an empty one passes.
        /// </summary>
        [Required]
        public IList<int> configurationProfileIDs { get; set; }
    }
}
