/*
 * Uploads a firmware image to the sensor over Bluetooth. ExecuteAsync writes the image size to the
 * size characteristic. That write's completion callback subscribes to notifications on the same
 * characteristic and then streams the image. Streaming alternates between writing chunks from the
 * FirmwareWriter until its current payload runs out, and waiting for a size notification that
 * reports the next payload position. _taskCompletionSource links the notification handler to the
 * waiting loop, and the returned value reports whether the writer reached the end of the file.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class WriteFirmwareProcessor : EdwinProcessor<EdwinFirmware, bool, IWriteFirmwareListener>
    {
        /// <summary>
        /// Completed with true by a nonzero position notification, or with false when the wait
        /// times out.
        /// </summary>
        private TaskCompletionSource<bool> _taskCompletionSource;
        private FirmwareWriter _firmwareWriter;
        /// <summary>
        /// The last nonzero payload position reported by the device, which is applied to the writer
        /// after a notification.
        /// </summary>
        private int _payloadPosition;

        public WriteFirmwareProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(EdwinFirmware firmwareData)
        {
            _firmwareWriter = new FirmwareWriter(firmwareData.FileContent);

            LogUtils.Log($"Write firmware file size", LogLevel.Information);
            var sizeData = EdwinEncoder.EncodeFirmwareFileSize(_firmwareWriter.FileImageSize);
            await Transporter.WriteToCharacteristicAsync(Characteristics.UpdateFirmwareSetSize, sizeData, OnFirmwareSizeChangedAsync, this);

            // True only if the streaming, started from the write callback, reached the end of the
            // image.
            return _firmwareWriter.IsEndOfFile();
        }

        async Task<bool> OnFirmwareSizeChangedAsync()
        {
            LogUtils.Log($"Firmware file size updated", LogLevel.Information);
            // Subscribing before streaming lets notifications sent while chunks are being written
            // reach OnSizeUpdatedAsync.
            await Transporter.StartListeningAsync(Characteristics.UpdateFirmwareSetSize, OnSizeUpdatedAsync, this);
            await StartStreamingFirmwareAsync();

            return true;
        }

        async Task<bool> OnSizeUpdatedAsync(byte[] data)
        {
            if (data != null)
            {
                var currentPayloadPosition = EdwinDecoder.BuildCurrentPayloadPosition(data);
                LogUtils.Log($"Notification received {currentPayloadPosition}", LogLevel.Debug);
                // A zero position is ignored and does not release the waiting loop.
                if (currentPayloadPosition != 0)
                {
                    _payloadPosition = currentPayloadPosition;
                    // If the notification arrives while a chunk is still being written, the source
                    // is already completed when the wait starts, so the wait returns at once.
                    _taskCompletionSource?.TrySetResult(true);
                }
            }

            return await Task.FromResult(false);
        }

        private async Task StartStreamingFirmwareAsync()
        {
            try
            {
                // Each pass either writes one chunk or waits for the next payload; a failed write
                // or a missed notification leaves the loop early, before the end of the file.
                while (!_firmwareWriter.IsEndOfFile())
                {
                    if (!_firmwareWriter.IsEndOfPayLoad())
                    {
                        if (!await StreamNextFirmwarePackageAsync()) break;
                    }
                    else
                    {
                        if (!await SetupNewDataToPayloadAsync()) break;
                    }
                }
            }
            finally
            {
                // Unsubscribes whether the loop finished, broke off or threw.
                await Transporter.StopListeningAsync(Characteristics.UpdateFirmwareSetSize, this);
            }

            // Success
            if (_firmwareWriter.IsEndOfFile())
            {
                LogUtils.Log("Firmware updated finished", LogLevel.Information);
                DispatchDone();
            }
        }

        private async Task<bool> StreamNextFirmwarePackageAsync()
        {
            // A fresh source for each chunk means a notification is matched only to the most
            // recent write.
            _taskCompletionSource = new TaskCompletionSource<bool>();
            var data = _firmwareWriter.StreamNext();
            var isSuccess = await Transporter.WriteToCharacteristicAsync(Characteristics.UpdateFirmwareSendData, data, null, this);
            if (isSuccess)
            {
                DispatchProgress();
            }

            return isSuccess;
        }

        private async Task<bool> SetupNewDataToPayloadAsync()
        {
            LogUtils.Log($"Waiting\t -> Size characteristic notification", LogLevel.Information);

            var result = await WaitForPayloadNotificationAsync();

            if (result)
            {
                LogUtils.Log($"Received -> Size characteristic notification: {_payloadPosition}", LogLevel.Information);
                _firmwareWriter.SetNewDataToPayload(_payloadPosition);
            }
            else
            {
                ThrowErrorEvents(new EdwinError(EdwinErrorType.NoResponse));
                return false;
            }

            return true;
        }

        private async Task<bool> WaitForPayloadNotificationAsync()
        {
            var cancellation = new CancellationTokenSource();
            cancellation.Token.Register(() =>
            {
                // Fires after 10 seconds and turns a missing notification into a false result
                // instead of an endless wait.
                _taskCompletionSource?.TrySetResult(false);
            });
            cancellation.CancelAfter(TimeSpan.FromSeconds(10));
            var result = await _taskCompletionSource.Task;
            cancellation.Dispose();
            // Cleared so that a late notification does nothing until the next chunk creates a new
            // source.
            _taskCompletionSource = null;

            return result;
        }

        private void DispatchProgress()
        {
            // Progress is the payload start plus the offset within it; for example, payload
            // position 4096 with 128 bytes written reports 4224 out of FileImageSize.
            Listeners.DispatchEvents(p => p.OnFirmwareProgress(_firmwareWriter.CurrentPayloadPosition + _firmwareWriter.CurrentPosition, _firmwareWriter.FileImageSize));
        }

        private void DispatchDone()
        {
            Listeners.DispatchEvents(p => p.OnFirmwareUpdateComplete());
        }
    }
}
