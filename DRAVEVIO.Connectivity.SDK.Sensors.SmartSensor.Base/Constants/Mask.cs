namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants
{
    /// <summary>
    /// Class that stores the most commonly used byte and bit masks.
    /// </summary>
    internal class Mask
    {
        /// <summary>
        /// Bit mask for AlpWIse's communication header.
        /// </summary>
        internal const byte Command = 0b1110_0000;

        /// <summary>
        /// Bit mask for AlpWIse's communication subcommand.
        /// </summary>
        internal const byte Subcommand = 0b0001_1111;

        /// <summary>
        /// Bit mask for Lvdau's frame type.
        /// </summary>
        internal const short FrameType = 0b111;

        /// <summary>
        /// Bit mask for Lvdau's frame ID.
        /// </summary>
        internal const short FrameId = 0b1_1111;
    }
}
