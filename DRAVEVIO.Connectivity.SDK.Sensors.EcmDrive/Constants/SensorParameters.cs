namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants
{
    /// <summary>
    /// These byte sizes describe the device packet layout. RecordSize 56 is exactly two
    /// PartialRecordSize blocks of 28, and NameplateSize 128 is exactly four PartialNameplateSize
    /// blocks of 32. Changing one side without the other breaks that whole-number ratio.
    /// </summary>
    class SensorParameters
    {
        /// <summary>
        /// Represents size of sensor header. Header contains: '$' (indicating start of packet '12' - 2-bytes commmand code for readMeasurevements command. Additionaly, 2 bytes are reserved.
        /// </summary>
        internal const int HeaderSize = 5;

        /// <summary>
        /// Full Nameplate size.
        /// </summary>
        internal const int NameplateSize = 128;

        /// <summary>
        /// Represents partial size of read Measurements response packet - only Device data (without header and without last 3 bytes: checksum and '/r') is stored in measurement buffer.
        /// </summary>
        internal const int PartialNameplateSize = 32;

        /// <summary>
        /// Represents size of header of 'read nameplate' response message.
        /// </summary>
        internal const int NameplateHeader = 7;

        /// <summary>
        /// Represents size of footer that contains '/r' indicating end of packet plus 2 byte checksum.
        /// </summary>
        internal const int DataPostfixSize = 3;

        /// <summary>
        /// Represents measurements sample size.
        /// </summary>
        internal const int RecordSize = 56;

        /// <summary>
        /// Represents partial size of read Measurements response packet - only Device data (without header and without last 3 bytes: checksum and '/r') is stored in measurement buffer.
        /// </summary>
        internal const int PartialRecordSize = 28;

        /// <summary>
        /// Represents size of header of 'read measurement' response message.
        /// </summary>
        internal const int RecordHeader = 11;

        /// <summary>
        /// Represents 4-bytes size field in the response packet of 'measurement number read' command.
        /// </summary>
        internal const int RecordNumberSize = 4;
    }
}
