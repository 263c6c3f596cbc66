using System.ComponentModel;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models
{
    /// <summary>
    /// SMART HMI Measurement protocol
    /// </summary>
    public enum SmartHMIMeasurementProtocol
    {
        /// <summary>
        /// The undefined SMART HMI protocol type
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// The HART protocol
        /// </summary>
        HART = 1,

        /// <summary>
        /// The Foundation Field bus protocol
        /// </summary>
        FoundationFieldbus = 2,

        /// <summary>
        /// The Profibus Protocol.
        /// </summary>
        Profibus = 3,

        /// <summary>
        /// The Modbus Protocol
        /// </summary>
        Modbus = 4,

        /// <summary>
        /// The Ethernet protocol
        /// </summary>
        Ethernet = 5,

        /// <summary>
        /// 4-20mA 
        /// </summary>
        [Description("4-20mA")]
        MP_420mA = 6,

        /// <summary>
        /// The Other protocol
        /// </summary>
        Other = 15
    }
}
