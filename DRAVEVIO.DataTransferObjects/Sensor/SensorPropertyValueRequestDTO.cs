/*
 * Sends one property value by key, with the value typed as object.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorPropertyValueRequestDTO : BaseDTO
    {
        public string propertyKey { get; set; }
        public object propertyValue { get; set; }
    }
}
