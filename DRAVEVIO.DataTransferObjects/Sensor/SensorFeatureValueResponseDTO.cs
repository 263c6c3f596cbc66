/*
 * A feature value returned with its key, visibility, display name and sequence number;
 * featureValue is typed object, so readers must check its runtime type.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorFeatureValueResponseDTO : BaseDTO
    {
        public string featureKey { get; set; }
        public object featureValue { get; set; }
        public DateTime timeStamp { get; set; }
        public bool isVisible { get; set; }
        public string featureName { get; set; }
        public int featureKeySequenceNo { get; set; }
    }
}
