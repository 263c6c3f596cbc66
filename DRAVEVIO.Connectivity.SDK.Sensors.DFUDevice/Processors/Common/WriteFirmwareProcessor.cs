/*
 * Uploads a firmware image to a DFU device over Bluetooth in chunks whose size comes from the
 * device's select response, resuming from the offset the device reports when the request allows
 * it. ExecuteAsync first reads that offset and CRC, decides where writing starts, and splits the
 * remaining bytes into packets. It then runs a four-step flow for each packet: write size, write
 * data, check CRC, execute. The steps share state through the private fields, and each step runs
 * only when a condition over those fields holds. ExecuteAsync clears the step flags before each
 * packet. Listeners receive step failures, per-packet progress, completion and the final result.
 */
using Force.Crc32;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Base;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Exceptions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Common
{
    internal class WriteFirmwareProcessor
        : DFUDeviceProcessor<DFUWriteRequest, bool, IWriteFirmwareListener>
    {
        private DFUWriteRequest _dfuData;

        private List<DFUPacketModel> _dfuPackets;

        private DFUPacketModel _currentPacket;
        private uint _currentOffset;
        private uint _currentCRC;
        /// <summary>
        /// Holds the device's stored offset, its CRC and the maximum object size used to cut
        /// packets.
        /// </summary>
        private DFUSelectResponse _selectResponse = null;

        private bool _sizeWriteSuccess = false;
        private bool _writePacketResponse = false;
        private bool _crcResponse = false;
        private bool _packetExecuteResponse = false;
        /// <summary>
        /// Carries the previous execute result into the next packet so that WriteSize runs
        /// regardless of offset and CRC.
        /// </summary>
        private bool _goOn = false;


        public WriteFirmwareProcessor(BluetoothTransporter transporter): base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(DFUWriteRequest data)
        {
            _dfuData = data;
            _selectResponse = await new WriteSelectProcessor(Transporter).ExecuteCommandAsync(_dfuData.OperationIndex);

            _currentOffset = _selectResponse.Offset;
            _currentCRC = _selectResponse.Crc;

            //Check whether we can resume
            if (_currentOffset != 0)
            {
                if (!_dfuData.Resume)
                {
                    ThrowErrorEvents(new DFUError(DFUDeviceErrorType.InvalidOffset, ResponseCodes.Invalid));
                }

                // The device's stored data is kept only if it lies within the image, matches the
                // CRC of the same leading bytes of this image, and ends on a whole object
                // boundary.
                if (_currentOffset <= data.Data.Length &&
                    _currentCRC == Crc32Algorithm.Compute(data.Data.Take((int)_currentOffset).ToArray()) &&
                    _currentOffset % _selectResponse.MaxSize == 0)
                {
                    // A true result here becomes _goOn for the first packet in the loop below.
                    _packetExecuteResponse =
                        await new WriteExecuteProcessor(Transporter).ExecuteCommandAsync(null);
                }
                else
                {
                    // Rounds down to the last whole object, e.g. MaxSize 4096 and offset 10000
                    // gives 2 * 4096 = 8192.
                    _currentOffset = (uint) ((_currentOffset/_selectResponse.MaxSize)*_selectResponse.MaxSize);
                }
            }

            _dfuPackets = GeneratePackets(_dfuData.Data, _currentOffset, _selectResponse.MaxSize);

            var packetFlow = ProcessorFlow.Create(
                WriteSize(),
                WritePacket(),
                ReadCRC(),
                WriteExecute());

            // The counter is 1-based so it can be reported directly as the number of packets done.
            for (int i = 1; i <= _dfuPackets.Count; i++)
            {
                // Reads the previous execute result before the flags are cleared for this packet.
                _goOn = _packetExecuteResponse;
                _sizeWriteSuccess = false;
                _writePacketResponse = false;                
                _crcResponse = false;
                _packetExecuteResponse = false;
                _currentPacket = _dfuPackets[i - 1];

                await packetFlow.InvokeAsync(OnStepFail);

                // A failed or skipped step leaves the execute flag false, so the loop stops and
                // false is returned.
                if (!_packetExecuteResponse)
                {
                    break;
                }

                // The packet's end offset and cumulative CRC become the device state that the next
                // packet's WriteSize and WriteExecute conditions check.
                _currentCRC = _currentPacket.ExpectedCrc;
                _currentOffset = _currentPacket.EndOffset;

                Listeners.DispatchEvents(p => p.OnFirmwareProgress(i, _dfuPackets.Count));
            }

            // With no packets, the loop does not run and the result is whatever the resume execute
            // set, or false.
            if (_packetExecuteResponse)
            {
                Listeners.DispatchEvents(p => p.OnFirmwareUpdateComplete());
            }
            Listeners.DispatchEvents(p => p.OnResult(_packetExecuteResponse));
            return _packetExecuteResponse;
        }

        private void OnStepFail(string stepKey, Exception exception)
        {
            Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
        }

        /// <summary>
        /// Sends the current packet's bytes, but only after the size write for that packet
        /// succeeded.
        /// </summary>
        private ProcessorTask WritePacket()
        {
            var stepProcessor = new WritePacketProcessor(Transporter);

            return ProcessorTask
                .New<DFUPacketModel, bool, IDFUDeviceProcessorListener, DFUError>(stepProcessor, nameof(WritePacket))
                .ExecuteIf(() => _sizeWriteSuccess)
                .SetParameter(() => _currentPacket)
                .OnSuccess(result => _writePacketResponse = result)
                .OnFail(_ => { _writePacketResponse = false; });
        }

        /// <summary>
        /// Announces the packet length. It runs for the first packet after a resume, from offset
        /// zero, or when the offset and CRC no longer match the image.
        /// </summary>
        private ProcessorTask WriteSize()
        {
            var stepProcessor = new WriteSizeProcessor(Transporter);

            return ProcessorTask
                .New<DFUSizeRequest, bool, IDFUDeviceProcessorListener, DFUError>(stepProcessor, nameof(WriteSize))
                .ExecuteIf(() => _goOn || (_currentOffset == 0) || 
                                    (_currentOffset > _dfuData.Data.Length) || 
                                    (_currentCRC != Crc32Algorithm.Compute(_dfuData.Data.Take((int)_currentOffset).ToArray())))
                .SetParameter(() => new DFUSizeRequest
                {
                    OperationIndex = _dfuData.OperationIndex,
                    Size = (uint)_currentPacket.Data.Length
                })
                .OnSuccess(result => _sizeWriteSuccess = result)
                .OnFail(_ => { _sizeWriteSuccess = false; });
        }

        /// <summary>
        /// Asks the device to confirm the packet's end offset and the CRC of all bytes up to that
        /// offset.
        /// </summary>
        private ProcessorTask ReadCRC()
        {
            var stepProcessor = new ReadCRCProcessor(Transporter);

            return ProcessorTask
                .New<DFUCrcRequest, bool, IDFUDeviceProcessorListener, DFUError>(stepProcessor, nameof(ReadCRC))
                .ExecuteIf(() => _writePacketResponse)
                .SetParameter(() => new DFUCrcRequest
                {
                    Crc = _currentPacket.ExpectedCrc,
                    Offset = _currentPacket.EndOffset,
                })
                .OnSuccess(result => _crcResponse = result)
                .OnFail(_ => { _crcResponse = false; });
        }

        /// <summary>
        /// Commits the object after a CRC match, or when the device already holds the whole image
        /// with a matching CRC.
        /// </summary>
        private ProcessorTask WriteExecute()
        {
            var stepProcessor = new WriteExecuteProcessor(Transporter);

            return ProcessorTask
                .New<object, bool, IDFUDeviceProcessorListener, DFUError>(stepProcessor, nameof(WriteExecute))
                .ExecuteIf(() => _crcResponse || (_currentOffset == _dfuData.Data.Length && _currentCRC == Crc32Algorithm.Compute(_dfuData.Data)))
                .OnSuccess(result => _packetExecuteResponse = result)
                .OnFail(_ => { _packetExecuteResponse = false; });
        }

        /// <summary>
        /// Skips the first offset bytes, then reads packetSize chunks, so the last packet may be
        /// shorter.
        /// </summary>
        private List<DFUPacketModel> GeneratePackets(byte[] data, uint offset, uint packetSize)
        {
            var result = new List<DFUPacketModel>();

            using (var ms = new MemoryStream(data))
            {
                using (var br = new BinaryReader(ms))
                {
                    br.ReadBytes((int) offset);
                    for (uint i = offset; i < data.Length;)
                    {
                        var packetData = br.ReadBytes((int)packetSize);
                        var endoffset = i + (uint)packetData.Length;
                        // ExpectedCrc covers the image from byte 0, e.g. data length 10000, offset
                        // 8192 and size 4096 give one packet from 8192 to 10000 with the CRC of
                        // the first 10000 bytes.
                        result.Add(new DFUPacketModel
                        {
                            Data = packetData,
                            StartOffset = i,
                            EndOffset = endoffset,
                            ExpectedCrc = Crc32Algorithm.Compute(data, 0, (int)endoffset)
                        });
                        i = endoffset;
                    }
                }
            }

            return result;
        }
    }
}
