namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners.Common
{
    /// <summary>
    /// Listener of every Pump Sensor command.
    /// </summary>
    public interface IPumpSensorListener :
        IReadMeasurementsListener,
        IReadNameplateListener,
        IWriteNameplateListener,
        IReadCumulativeListener,
        IReadTrendListener,
        IReadTrendOnDemandListener
    {
    }
}
