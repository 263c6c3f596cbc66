/*
 * Reads a self-test result from a CoMo sensor over Bluetooth. ExecuteAsync first resolves the
 * firmware version, reports an error if the version is missing or below 5.3.0, and otherwise
 * optionally writes the device time. It then either starts a new test and polls for the result, or
 * reads the stored result once. ReadSelfTestAsync sends an init request and then a data request,
 * and OnSelfTestDataReceivedAsync gathers the notified chunks into a collector and decodes them.
 * The fields _waitingForRead and _readTryCount are shared between the polling loop, the data
 * callback and HandleResponseError.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class ReadSelfTestProcessor : CoMoProcessor<CoMoSelfTestRequest, CoMoSelfTest, IReadSelfTestListener>
    {
        /// <summary>
        /// With the 5-second interval, a new test spends at most about 50 seconds in delays before
        /// giving up.
        /// </summary>
        private const int MaxReadTryCount = 10;
        private const int ReadIntervalInSeconds = 5;
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private readonly WriteTimeProcessor _writeTimeProcessor;
        private CoMoSelfTest _selftest;
        private ByteArrayCollector _collector;
        private string _firmwareVersion;
        private int _sequenceNumber;
        private bool _waitingForRead;
        private int _readTryCount;

        public ReadSelfTestProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
            _writeTimeProcessor = new WriteTimeProcessor(transporter);
        }

        protected override async Task<CoMoSelfTest> ExecuteAsync(CoMoSelfTestRequest request)
        {
            // A version supplied in the request wins, and the device is only queried when it is
            // null.
            _firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();
            if (_firmwareVersion == null)
            {
                // In both error branches _selftest is not assigned, so the method returns whatever
                // the field already holds.
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
            }
            else if (_firmwareVersion.ToVersion() < "5.3.0".ToVersion())
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FeatureNotSupported));
            }
            else
            {
                // The time is written only when it is positive, so zero or a negative value skips
                // the write.
                if (request.CurrentUnixTimeMillis > 0)
                {
                    await _writeTimeProcessor.ExecuteCommandAsync(request.CurrentUnixTimeMillis);
                }

                // A new collector for each execution keeps bytes from an earlier run out of this
                // result.
                _collector = new ByteArrayCollector(164);

                if (request?.NewTest ?? false)
                {
                    var sendDataBasic = CoMoRequestFactory.BuildWriteRequest(new byte[0], (byte)7, (byte)0);
                    await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendDataBasic, OnAcknowledgementReceivedAsync, this);
                    // The data callback clears this flag on the first data notification, and that
                    // ends the polling loop below.
                    _waitingForRead = true;
                    _readTryCount = 1;

                    // For example, if data first arrives on try 3, the loop breaks after 15
                    // seconds of delays.
                    for (; _readTryCount <= MaxReadTryCount; _readTryCount++)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(ReadIntervalInSeconds));
                        await ReadSelfTestAsync();

                        if (!_waitingForRead)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Setting the count to the maximum makes HandleResponseError reject Busy, so
                    // the single read does not tolerate a busy device.
                    _readTryCount = MaxReadTryCount;
                    await ReadSelfTestAsync();
                }

                // This event is dispatched even when polling ran out without data.
                Listeners.DispatchEvents(p => p.OnSelfTestComplete(_selftest));
            }

            return _selftest;
        }

        protected override bool HandleResponseError(CoMoErrorCode errorCode)
        {
            // Busy is tolerated only while tries remain, so on the tenth try a Busy error is not
            // absorbed.
            return errorCode == CoMoErrorCode.Busy && _readTryCount < MaxReadTryCount;
        }

        private async Task ReadSelfTestAsync()
        {
            var initRequest = CoMoRequestFactory.BuildReadRequest((byte)7, (byte)0);

            // Firmware 5.3.1 and later acknowledge the init request, so one notification is
            // awaited; older firmware only gets a plain write.
            if (_firmwareVersion.ToVersion() >= "5.3.1".ToVersion())
            {
                await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, initRequest, OnAcknowledgementReceivedAsync, this);
            }
            else
            {
                await Transporter.WriteToCharacteristicAsync(Addresses.DeviceConfigAddress.WriteAddress, initRequest);
            }

            var readRequest = CoMoRequestFactory.BuildReadRequest((byte)7, (byte)1);
            // Listening continues until OnSelfTestDataReceivedAsync returns false.
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.DeviceConfigAddress, readRequest, OnSelfTestDataReceivedAsync, this);
        }

        private Task<bool> OnAcknowledgementReceivedAsync(byte[] header, byte[] data)
        {
            HandleHeaderErrors(header, 0, true);
            return Task.FromResult(true);
        }

        private Task<bool> OnSelfTestDataReceivedAsync(byte[] header, byte[] data)
        {
            _waitingForRead = false;

            if (_collector != null)
            {
                _collector.Collect(data.ToArray());
            }
            // The header is checked against the expected sequence number before it is incremented,
            // so the two steps must stay in this order.
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);

            if (_collector.IsComplete())
            {
                _selftest = CoMoDecoder.BuildSelfTest(_collector.GetData());
                // Returning false stops listening, while true keeps waiting for more chunks.
                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }
    }
}
