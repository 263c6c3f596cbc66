using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants
{
    /// <summary>
    /// Represents basic EcmDrive commands.
    /// </summary>
    class CommandsConstants
    {
        /// <summary>
        /// Byte that represents start of command.
        /// </summary>
        internal static readonly byte Start = 36;

        /// <summary>
        /// Byte that represents reply message.
        /// </summary>
        internal static readonly byte Reply = 37;

        /// <summary>
        /// Byte that represents end of command.
        /// </summary>
        internal static readonly byte Stop = 13;

        /// <summary>
        /// Represents EcmDrive address resolution.
        /// </summary>
        internal static readonly byte[] Address = new byte[] { 53, 53 };

        /// <summary>
        /// Represents command for reading amount of measurements.
        /// </summary>
        internal static readonly byte[] ReadMeasurementsNumberCommand = new byte[] { 68, 50 };

        /// <summary>
        /// Represents command for reading measurements.
        /// </summary>
        internal static readonly byte[] ReadMeasurementsCommand = new byte[] { 68, 51 };

        /// <summary>
        /// Represents command for reading nameplate
        /// </summary>
        internal static readonly byte[] ReadNameplateCommand = new byte[] { 68, 48 };

        /// <summary>
        /// Represents command for read time operation.
        /// </summary>
        internal static readonly byte[] RtcOperationCommand = new byte[] { 68, 49 };

        /// <summary>
        /// Represents command for write time subcommand.
        /// </summary>
        internal static readonly byte[] WriteRtcSubCommand = new byte[] { 48, 49 };
    }
}
