/*
 * Runs a firmware update from a DFU zip. ExecuteAsync pulls the init packet and firmware image for
 * the chosen update type out of the archive. ExecuteFirmwareUpdateAsync then runs a two-step flow
 * that writes the init packet first and writes the firmware only if the init step succeeded. The
 * steps share state through _initSuccess and _updateSuccess, which their lambdas set and read, so
 * the order of the steps matters. Progress and completion events from the firmware writer, and
 * step failures from the flow, are forwarded to this processor's own listeners.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors
{
    internal class WriteZipFileProcessor : DFUDeviceProcessor<DFUWriteZipRequest, bool, IFirmwareUpdateListener>, IWriteFirmwareListener, IWriteInitListener
    {
        /// <summary>
        /// Set by the init step's success callback and read by the firmware step's ExecuteIf. It
        /// starts false, so the firmware is not written unless init reports success.
        /// </summary>
        private bool _initSuccess = false;
        /// <summary>
        /// The overall result. It stays false unless the firmware step's success callback sets it.
        /// </summary>
        private bool _updateSuccess = false;
        private DFUFirmwareUpdateRequest _firmwareUpdate;
        /// <summary>
        /// Copied from the request into both write steps.
        /// </summary>
        private bool _resume = false;

        public WriteZipFileProcessor(BluetoothTransporter transporter) : base(transporter) { }
        
        protected override async Task<bool> ExecuteAsync(DFUWriteZipRequest updateRequest)
        {
            _resume = updateRequest.Resume;
            // If the manifest has no component for the chosen type, this still returns a request
            // object, but its file contents are left unset.
            _firmwareUpdate = DFUZipDecoder.CreateFirmwareRequestFromZip(updateRequest.ZipFileContent, updateRequest.UpdateType);
            var result = await ExecuteFirmwareUpdateAsync();
            return result;
        }

        protected async Task<bool> ExecuteFirmwareUpdateAsync()
        {
            if (_firmwareUpdate != null)
            {
                
                // Steps run in the order given. Their parameters are supplied as lambdas, so they
                // read _firmwareUpdate and _resume rather than values fixed here.
                var flow = ProcessorFlow.Create(WriteInitPacket(), WriteFirmware());
                await flow.InvokeAsync(OnStepFail);
                // Listeners get _updateSuccess, which is false unless the firmware step succeeded.
                Listeners.DispatchEvents(p => p.OnResult(_updateSuccess));
            }
            return _updateSuccess;
        }

        private void OnStepFail(string stepKey, Exception exception)
        {
            Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
        }

        private ProcessorTask WriteInitPacket()
        {
            var writeProcessor = new WriteInitPacketProcessor(Transporter);
            // Registering this processor as the child's listener routes the child's progress and
            // completion callbacks into the methods below.
            writeProcessor.RegisterListener(this);
            return ProcessorTask
                .New<DFUWriteRequest, bool, IWriteInitListener, DFUError>(writeProcessor, "WriteInitPacket")
                .SetParameter(() => new DFUWriteRequest
                {
                    Data = _firmwareUpdate.InitFileContent,
                    OperationIndex = 1,
                    Resume = _resume
                })
                .OnSuccess(result => _initSuccess = result);
        }

        private ProcessorTask WriteFirmware()
        {
            var writeProcessor = new WriteFirmwareProcessor(Transporter);
            writeProcessor.RegisterListener(this);
            return ProcessorTask
                .New<DFUWriteRequest, bool, IWriteFirmwareListener, DFUError>(writeProcessor, "WriteFirmware")
                .ExecuteIf(() => _initSuccess)
                .SetParameter(() => new DFUWriteRequest
                {
                    Data = _firmwareUpdate.FirmwareFileContent,
                    OperationIndex = 2,
                    Resume = _resume
                })
                .OnSuccess(result => _updateSuccess = result);
        }

        public void OnFirmwareProgress(int current, int total)
        {
            Listeners.DispatchEvents(p => p.OnFirmwareProgress(current, total));
        }

        public void OnFirmwareUpdateComplete()
        {
            Listeners.DispatchEvents(p => p.OnFirmwareUpdateComplete());
        }

        /// <summary>
        /// These callbacks exist to satisfy the listener interfaces. Errors, failures and results
        /// from the child processors are not forwarded.
        /// </summary>
        public void OnError(DFUError error) { }

        public void OnFail(Exception exception) { }

        public void OnResult(bool result) { }

        public void OnEvent(FlowEventType eventType, object payload = null) { }

        /// <summary>
        /// The explicit implementation keeps this empty interface method apart from the private
        /// OnStepFail above, which has the same signature and dispatches step failures.
        /// </summary>
        void IFlowEventListener.OnStepFail(string stepKey, Exception exception) { }
    }
}
