namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models
{
    /// <summary>
    /// SMART HMI Measurement types
    /// </summary>
    public enum SmartHMIMeasurementType
    {
        /// <summary>
        /// The undefined SMART HMI device type
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// The Temperature
        /// </summary>
        Temperature = 1,

        /// <summary>
        /// The Pressure
        /// </summary>
        Pressure = 2,

        /// <summary>
        /// The Actuator
        /// </summary>
        Actuator = 3,

        /// <summary>
        /// The Flow
        /// </summary>
        Flow = 4,

        /// <summary>
        /// The Level
        /// </summary>
        Level = 5,

        /// <summary>
        /// The Analytical
        /// </summary>
        Analytical = 6,

        /// <summary>
        /// The Multivariable
        /// </summary>
        Multivariable = 7,

        /// <summary>
        /// The Indicator
        /// </summary>
        Indicator = 8,

        /// <summary>
        /// The Other
        /// </summary>
        Other = 15
    }
}
