namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models
{
    /// <summary>
    /// SMART HMI Configuration
    /// </summary>
    public class SmartHMIConfiguration
    {
        /// <summary>
        /// Gets or sets the SMART HMI Measurement protocol.
        /// </summary>
        public SmartHMIMeasurementProtocol MeasurementProtocol { get; set; }

        /// <summary>
        /// Gets or sets the SMART HMI Measurement type.
        /// </summary>
        public SmartHMIMeasurementType MeasurementType { get; set; }

        /// <summary>
        /// Gets or sets the SMART HMI device model type.
        /// </summary>
        public SmartHMIDeviceModelType DeviceModelType { get; set; }
    }
}
