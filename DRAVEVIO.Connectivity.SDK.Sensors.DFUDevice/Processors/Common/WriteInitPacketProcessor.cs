using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using System.Linq;
using System.Threading.Tasks;
using Force.Crc32;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Common
{
    /// <summary>
    /// Class that writes initial packet request.
    /// </summary>
    internal class WriteInitPacketProcessor : DFUDeviceProcessor<DFUWriteRequest, bool, IWriteInitListener>
    {
        /// <summary>
        /// Request data.
        /// </summary>
        private DFUWriteRequest _data = null;

        /// <summary>
        /// Response from device.
        /// </summary>
        private DFUSelectResponse _selectResponse = null;

        /// <summary>
        /// Size request flag.
        /// </summary>
        private bool _sizeWriteSuccess = false;

        /// <summary>
        /// Write request flag.
        /// </summary>
        private bool _writeInitResponse = false;

        /// <summary>
        /// Read crc response.
        /// </summary>
        private bool _crcResponse = false;

        /// <summary>
        /// Execute request response.
        /// </summary>
        private bool _executeResponse = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="WriteInitPacketProcessor"/> class.
        /// </summary>
        /// <param name="transporter">Bluetooth transporter to be used by the processor for data communications.</param>
        public WriteInitPacketProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        /// <summary>
        /// Executes the processor.
        /// </summary>
        /// <param name="data">Request data.</param>
        /// <returns>Process result.</returns>
        protected override async Task<bool> ExecuteAsync(DFUWriteRequest data)
        {
            // Set local variable data to model parameter
            _data = data;

            // Each later step is gated by flags the earlier ones set, so the steps must run in
            // this order.
            var processes = ProcessorFlow.Create(
                    WriteSelect(),
                    WriteSize(),
                    WritePacket(),
                    ReadCRC(),
                    WriteExecute()
                );

            // Execute all processors in sequence
            await processes.InvokeAsync(OnStepFail);
            
            // Dispatch process finished event.
            Listeners.DispatchEvents(p => p.OnResult(_executeResponse));

            // This is false whenever the execute step was skipped or failed.
            return _executeResponse;
        }

        /// <summary>
        /// Event method that invokes when a step is failed in the process.
        /// </summary>
        /// <param name="stepKey">Process key.</param>
        /// <param name="exception">Process exception.</param>
        private void OnStepFail(string stepKey, System.Exception exception)
        {
            Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
        }

        /// <summary>
        /// Write select processor.
        /// </summary>
        /// <returns>Selection task.</returns>
        private ProcessorTask WriteSelect()
        {
            var processor = new WriteSelectProcessor(Transporter);
            var task = ProcessorTask.New<byte, DFUSelectResponse, IDFUDeviceProcessorListener, DFUError>(processor, nameof(WriteSelect));

            task.SetParameter(() => _data.OperationIndex);
            task.OnSuccess((result) =>
            {
                _selectResponse = result;

                // A stored object on the device is ignored unless resume was requested. Offset and
                // CRC are zeroed so the later steps treat the init packet as new.
                if ((_selectResponse.Offset != default(uint) || _selectResponse.Crc != default(uint)) && !_data.Resume)
                {
                    _selectResponse.Crc = default(uint);
                    _selectResponse.Offset = default(uint);
                }

            });

            return task;
        }

        /// <summary>
        /// Write size processor.
        /// </summary>
        /// <returns>Write size task.</returns>
        private ProcessorTask WriteSize()
        {
            var processor = new WriteSizeProcessor(Transporter);
            var task = ProcessorTask.New<DFUSizeRequest, bool, IDFUDeviceProcessorListener, DFUError>(processor, nameof(WriteSize));

            // Size is skipped only when the device holds a nonzero offset equal to the packet
            // length and the CRC of that prefix matches. In that case WritePacket and ReadCRC are
            // skipped too, because their flags stay false.
            task.ExecuteIf(() => !(_selectResponse.Offset != default(uint) && _selectResponse.Offset == _data.Data.Length) || !(_selectResponse.Crc == Crc32Algorithm.Compute(_data.Data.Take((int)_selectResponse.Offset).ToArray())));

            task.SetParameter(() => new DFUSizeRequest()
            {
                OperationIndex = _data.OperationIndex,
                Size = (uint)_data.Data.Length
            });

            task.OnSuccess((result) =>
            {
                _sizeWriteSuccess = result;
            });

            return task;
        }

        /// <summary>
        /// Write packet processor.
        /// </summary>
        /// <returns>Write packet task.</returns>
        private ProcessorTask WritePacket()
        {
            var processor = new WritePacketProcessor(Transporter);
            var task = ProcessorTask.New<DFUPacketModel, bool, IDFUDeviceProcessorListener, DFUError>(processor, nameof(WritePacket));

            task.ExecuteIf(() => _sizeWriteSuccess);

            // The whole init packet is sent as one object from offset 0, with the CRC of all its
            // bytes.
            task.SetParameter(() => new DFUPacketModel()
            {
                Data = _data.Data,
                StartOffset = default(uint),
                EndOffset = (uint)_data.Data.Length,
                ExpectedCrc = Crc32Algorithm.Compute(_data.Data)
            });

            task.OnSuccess((result) =>
            {
                _writeInitResponse = result;
            });

            return task;
        }

        /// <summary>
        /// Read CRC processor.
        /// </summary>
        /// <returns>Read CRC task.</returns>
        private ProcessorTask ReadCRC()
        {
            var processor = new ReadCRCProcessor(Transporter);
            var task = ProcessorTask.New<DFUCrcRequest, bool, IDFUDeviceProcessorListener, DFUError>(processor, nameof(ReadCRC));

            task.ExecuteIf(() => _writeInitResponse);

            // The device must report the full length as offset and the CRC of the whole packet.
            task.SetParameter(() => new DFUCrcRequest()
            {
                Crc = Crc32Algorithm.Compute(_data.Data),
                Offset = (uint)_data.Data.Length
            });

            task.OnSuccess((result) =>
            {
                _crcResponse = result;
            });

            return task;
        }

        /// <summary>
        /// Write execute processor.
        /// </summary>
        /// <returns>Write execute task.</returns>
        private ProcessorTask WriteExecute()
        {
            var processor = new WriteExecuteProcessor(Transporter);
            var task = ProcessorTask.New<object, bool, IDFUDeviceProcessorListener, DFUError>(processor, nameof(WriteExecute));

            // Execute also runs without a CRC check when the select response already showed the
            // complete packet with a matching CRC. An init packet transferred earlier is therefore
            // still executed.
            task.ExecuteIf(() => _crcResponse || (_selectResponse.Offset == (uint)_data.Data.Length && _selectResponse.Crc == Crc32Algorithm.Compute(_data.Data)));

            task.OnSuccess((result) =>
            {
                _executeResponse = result;
            });

            return task;
        }
    }
}
