namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models
{
    /// <summary>
    /// This object has to be passed when obtaining a new trend measurement.
    /// </summary>
    public class GenericMachineTrendOnDemandRequest
    {
        /// <summary>
        /// Internal, so only this assembly can set the firmware version.
        /// </summary>
        internal string FirmwareVersion { get; set; }
    }
}
