/*
 * Four integer BLE settings: a mode, an advertising interval, an on time and an off time, with no
 * units stated.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.BLEConnectionImprove
{
    public class SmartSensorBLEConnectionImproveValueModel
    {
        public int BleMode { get; set; }
        public int BleAdvInterval { get; set; }
        public int BleOnTime { get; set; }
        public int BleOffTime { get; set; }
    }
}
