namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants
{
    /// <summary>
    /// Headers to differentiate the notification packages form the sensor.
    /// </summary>
    internal class HeaderCommand
    {
        /// <summary>
        /// Header to differentiate the Lowlevel Data Aquisition commands.
        /// </summary>
        internal const byte Lvdau = 0x01;
        /// <summary>
        /// Header to differentiate the Over the Air commands.
        /// </summary>
        internal const byte Otau = 0x02;

        /// <summary>
        /// Header to differentiate the authentication commands.
        /// </summary>
        internal const byte Auth = 0x03;

        /// <summary>
        /// Header to differentiate the maintenance commands.
        /// </summary>
        internal const byte Maintenance = 0x04;
    }
}
