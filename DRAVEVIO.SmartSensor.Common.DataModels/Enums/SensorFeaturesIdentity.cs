namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum SensorFeaturesIdentity
    {
        /// <summary>
        /// Positional values 0 to 2, so reordering changes them.
        /// </summary>
        RunningStateCalibration,
        SetCommissioningSettings,
        EnableWriteSensorConfig
    }
}
