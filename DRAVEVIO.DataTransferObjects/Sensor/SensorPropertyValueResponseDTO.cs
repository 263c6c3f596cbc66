/*
 * Adds an untyped value to the property description it inherits.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorPropertyValueResponseDTO : SensorPropertyResponseDTO
    {
        public object propertyValue { get; set; }

        /// <summary>
        /// Base fields are copied first; propertyValue receives the same object reference, so a
        /// mutable value is shared by both instances.
        /// </summary>
        public SensorPropertyValueResponseDTO(SensorPropertyValueResponseDTO that) : base(that)
        {
            propertyValue = that.propertyValue;
        }

        public SensorPropertyValueResponseDTO()
        {
        }
    }
}
