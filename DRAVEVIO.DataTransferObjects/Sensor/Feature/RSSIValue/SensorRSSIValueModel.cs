/*
 * Pairs a device ID string with one integer RSSI reading.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.RSSIValue
{
    public class SensorRSSIValueModel
    {
        public string deviceID { get; set; }
        public int RSSIValue { get; set; }
    }
}
