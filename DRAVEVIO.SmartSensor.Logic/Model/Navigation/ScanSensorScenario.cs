/*
 * Names the sensor scan flows; ISensorScanScenario uses them as its key.
 */
namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    public enum ScanSensorScenario
    {
        AddAsset,
        ReplaceSensor,
        SyncMasterSlave,
        UpdateSensorFirmware,
        AdvancedMeasurement,
    }
}
