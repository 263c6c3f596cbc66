namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models
{
    /// <summary>
    /// Model class for packets.
    /// </summary>
    internal class DFUPacketModel
    {
        /// <summary>
        /// Gets or sets packet start offset.
        /// </summary>
        public uint StartOffset { get; set; }

        /// <summary>
        /// Gets or sets packet end offset.
        /// </summary>
        public uint EndOffset { get; set; }

        /// <summary>
        /// Gets or sets packet data.
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// Gets or sets expected Crc of the packet data.
        /// </summary>
        public uint ExpectedCrc { get; set; }
    }
}
