/*
 * One feature reading: a required key, an untyped value and a timestamp.
 */
using DRAVEVIO.DataTransferObjects.Validations;
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorFeatureValueRequestDTO : BaseDTO
    {
        [Required]
        public string featureKey { get; set; }
        public object featureValue { get; set; }
        /// <summary>
        /// DateTime is a value type, so Required passes even when the timestamp is absent.
        /// </summary>
        [Required]
        public DateTime timeStamp { get; set; }
    }
}
