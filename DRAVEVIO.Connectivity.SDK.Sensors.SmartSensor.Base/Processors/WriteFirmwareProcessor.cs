/*
 * Runs an over-the-air firmware update on a Bluetooth sensor as a chain of callbacks. ExecuteAsync
 * decodes the header from the file and builds a FirmwareWriter over the image bytes that follow
 * it. It then sends a start request; the reply triggers the streaming of every data packet, then a
 * verify request, whose reply triggers the update request. Listeners hear of progress, verifying,
 * updating and completion along the way. The header and writer are instance fields set on each
 * run, and the finally block closes the writer's streams.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class WriteFirmwareProcessor : OtauProcessor<SmartSensorFirmware, bool, IWriteFirmwareListener>
    {
        private FirmwareWriter _firmwareWriter;
        private OtauFileHeader _fileHeader;

        public WriteFirmwareProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(SmartSensorFirmware firmwareData)
        {
            try
            {
                _fileHeader = OtauUtils.DecodeFileHeader(firmwareData.FileContent);
                LogUtils.Log("FileHeader=", _fileHeader, LogLevel.Debug);
                // A null header stops the run with an Otau error of code -1 and a result of false,
                // before any request is sent.
                if (_fileHeader == null)
                {
                    ThrowErrorEvents(new CommandError(CommandErrorType.Otau) { Code = -1 });
                    return false;
                }
                // The writer gets only the bytes after HeaderSize, and the header's ImageSize sets
                // how many bytes it streams. For example, a 100-byte header on a 5000-byte file
                // leaves 4900 bytes.
                _firmwareWriter = new FirmwareWriter(firmwareData.FileContent.Skip(_fileHeader.HeaderSize).ToArray(), _fileHeader.ImageSize);
                await InitAsync();
            }
            finally
            {
                _firmwareWriter?.Close();
            }
            // True means no exception escaped the chain; this value does not depend on the content
            // of the sensor's replies.
            return true;
        }

        private async Task InitAsync()
        {
            LogUtils.Log("Start init", LogLevel.Information);
            var initData = SmartSensorRequestFactory.BuilWriteFirmwareStart(_firmwareWriter.Size);
            // OnInitializedAsync runs with the reply to the start request, so data streaming waits
            // for the sensor's acknowledgement.
            await Transporter.WriteAndListenSingleNotifyAsync(initData, OnInitializedAsync, this, 2);
        }

        private async Task<bool> OnInitializedAsync(byte[] data)
        {
            await WriteFirmwareDataAsync();
            return false;
        }

        private async Task WriteFirmwareDataAsync()
        {
            LogUtils.Log("Start firmware data write", LogLevel.Information);
            // The factory returns null once the writer has no packet left, and only then does the
            // verify step start.
            while (true)
            {
                var firmwareData = SmartSensorRequestFactory.BuildWriteFirmwareNextData(_firmwareWriter);
                if (firmwareData != null)
                {
                    // Progress reads the writer's Position as it stands after the factory built
                    // the packet that is about to be written.
                    DispatchProgress();
                    await Transporter.WriteAsync(firmwareData);
                }
                else
                {
                    await VerifyAsync();
                    break;
                }
            }
        }

        private async Task VerifyAsync()
        {
            LogUtils.Log("Start verify", LogLevel.Information);
            DispatchVerify();
            var verifyData = SmartSensorRequestFactory.BuildWriteFirmwareVerify();
            await Transporter.WriteAndListenSingleNotifyAsync(verifyData, OnUpdateAsync, this, 2);
        }

        private async Task<bool> OnUpdateAsync(byte[] data)
        {
            LogUtils.Log("Send update mask", LogLevel.Information);
            DispatchUpdate();
            // The update request is built from the decoded header. Completion is dispatched right
            // after this write, without waiting for a reply.
            var updateData = SmartSensorRequestFactory.BuildWriteFirmwareUpdate(_fileHeader);
            await Transporter.WriteAsync(updateData);
            DispatchDone();
            return false;
        }

        private void DispatchProgress()
        {
            Listeners.DispatchEvents(p => p.OnFirmwareProgress(_firmwareWriter.Position, _firmwareWriter.Size));
        }

        private void DispatchVerify()
        {
            Listeners.DispatchEvents(p => p.OnFirmwareVerifing());
        }

        private void DispatchUpdate()
        {
            Listeners.DispatchEvents(p => p.OnFirmwareUpdating());
        }

        private void DispatchDone()
        {
            Listeners.DispatchEvents(p => p.OnFirmwareUpdateComplete());
        }
    }
}
