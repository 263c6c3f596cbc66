/*
 * Cuts a firmware image into blocks of 0x1200 bytes and each block into packets of 0x12 bytes,
 * with a sequence number that restarts in each block. StreamNext returns the next packet. It reads
 * a new block when the current one is used up, shrinks the last block to what remains of the image
 * size, and returns null after the last block. RestartBlock rewinds the current block to a given
 * sequence number so packets are resent from there.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using Microsoft.Extensions.Logging;
using System.IO;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Writers
{
    public class FirmwareWriter
    {
        private readonly int _fileImageSize;
        private readonly MemoryStream _firmwareStream;
        private bool _isInitial;
        private bool _isRestarted;
        private int _txTotalBlockCount;
        private int _txTotal;
        private int _txPackageCount;
        private byte _sequenceNumber;
        private MemoryStream _blockStream;
        private byte[] _blockBytes;
        private int _blockSize;
        private int _txSize;
        private bool _isLastBlock;

        public FirmwareWriter(byte[] dataToWrite, int fileImageSize)
        {
            _isInitial = true;
            _fileImageSize = fileImageSize;
            _txTotalBlockCount = 0;
            _txTotal = 0;
            _firmwareStream = new MemoryStream(dataToWrite);
            _blockSize = 0x1200;
        }

        /// <summary>
        /// The first call reads the first block directly. Each later call first adds the previous
        /// packet's size to the block offset and advances the sequence number.
        /// </summary>
        public byte[] StreamNext()
        {
            LogUtils.Log($"Tl={_txTotal} PkgCt={_txPackageCount}", LogLevel.Debug, GetType().Name);
            if (!_isInitial)
            {
                // RestartBlock already set the offset and sequence number, so the next packet is
                // read without advancing them.
                if (_isRestarted)
                {
                    _isRestarted = false;
                    return StreamNextPackage();
                }
                _txPackageCount += _txSize;
                _sequenceNumber++;
                if (_txPackageCount < _blockSize)
                {
                    return StreamNextPackage();
                }

                if (_isLastBlock)
                {
                    return null;
                }

                // Example: for a 10000-byte image, two blocks of 4608 are read, then 784 remain,
                // which is not more than 4608, so the last block is 784 bytes.
                var restTotal = _fileImageSize - _txTotalBlockCount;
                if (restTotal <= _blockSize)
                {
                    _isLastBlock = true;
                    _blockSize = restTotal;
                }
            }
            else
            {
                _isInitial = false;
            }
            return StreamNextBlock();
        }

        public void RestartBlock(byte restartSequenceNumber)
        {
            _isRestarted = true;
            _blockStream?.Dispose();
            _blockStream = new MemoryStream(_blockBytes);
            
            var tempBuffer = new byte[18];
            for (var i = 0; i < restartSequenceNumber; i++)
            {
                _blockStream.Read(tempBuffer, 0, 0x12);
            }
            _sequenceNumber = restartSequenceNumber;

            // Restarting at sequence 5 skips 5 * 18 = 90 bytes of the block and sets the offset to
            // 90.
            _txPackageCount = restartSequenceNumber * 0x12;
        }
        public void Close()
        {
            _firmwareStream?.Dispose();
            _blockStream?.Dispose();
        }

        private byte[] StreamNextBlock()
        {
            _blockBytes = new byte[_blockSize];
            var numberReaded = _firmwareStream.Read(_blockBytes, 0, _blockSize);
            _txTotalBlockCount += numberReaded;
            _txSize = 0x12;
            _sequenceNumber = 0;
            _txPackageCount = 0;
            _blockStream?.Dispose();
            _blockStream = new MemoryStream(_blockBytes);
            return StreamNextPackage();
        }

        private byte[] StreamNextPackage()
        {
            // A block's final packet shrinks to the remainder; for example, a 784-byte block gives
            // 43 packets of 18 (774 bytes) and then one of 10. The next call then reaches the
            // block size and moves on.
            if(_blockSize - _txPackageCount < 0x12)
            {
                _txSize = _blockSize - _txPackageCount;
            }
            _txTotal += _txSize;
            var tempBuffer = new byte[_txSize];
            _blockStream.Read(tempBuffer, 0, _txSize);
            return tempBuffer;
        }

        public int Position { get { return _txTotal; } }

        public int Size { get { return _fileImageSize; } }

        /// <summary>
        /// A full block holds 0x1200 / 0x12 = 256 packets, so the sequence numbers 0 to 255 fit in
        /// a byte.
        /// </summary>
        public byte BlockSequenceNo { get { return _sequenceNumber; } }
    }
}
