using System;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants.Otau;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Writers
{
    /// <summary>
    /// Cuts a firmware image into blocks the sensor confirms one by one, each sent as packets of at most the maximum payload.
    /// </summary>
    internal class FirmwareWriter
    {
        private readonly byte[] _fileContent;

        public FirmwareWriter(byte[] fileContent)
        {
            _fileContent = fileContent ?? new byte[0];
        }

        public int FileImageSize => _fileContent.Length;

        /// <summary>Start of the block being sent.</summary>
        public int CurrentPayloadPosition { get; private set; }

        /// <summary>Bytes of the current block sent so far.</summary>
        public int CurrentPosition { get; private set; }

        /// <summary>
        /// The last block may be shorter. For example, with a 1000-byte image and a block size of
        /// 256, the block at 768 holds 232 bytes.
        /// </summary>
        private int PayloadSize => Math.Min(Otau.FileBlockSize, FileImageSize - CurrentPayloadPosition);

        /// <summary>
        /// True once the bytes sent in the current block reach the end of the image.
        /// </summary>
        public bool IsEndOfFile() => CurrentPayloadPosition + CurrentPosition >= FileImageSize;

        public bool IsEndOfPayLoad() => CurrentPosition >= PayloadSize;

        public byte[] StreamNext()
        {
            // A packet never exceeds MaxPayload or runs past the block end. Once the block is
            // fully sent, it is an empty array.
            var data = new byte[Math.Min(Otau.MaxPayload, PayloadSize - CurrentPosition)];
            Array.Copy(_fileContent, CurrentPayloadPosition + CurrentPosition, data, 0, data.Length);
            CurrentPosition += data.Length;
            return data;
        }

        /// <summary>
        /// Starts a block at payloadPosition and resets the in-block offset. The position is not
        /// checked against the image size.
        /// </summary>
        public void SetNewDataToPayload(int payloadPosition)
        {
            CurrentPayloadPosition = payloadPosition;
            CurrentPosition = 0;
        }
    }
}
