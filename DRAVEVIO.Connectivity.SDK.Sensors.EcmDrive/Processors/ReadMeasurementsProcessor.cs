/*
 * Downloads stored measurement records from the drive, starting at a timestamp. It first asks
 * ReadMeasurementsNumberProcessor how many records remain, then requests each record in two
 * packets, joins their 28-byte payloads and decodes one record. If the drive answers with record
 * number zero, the loop stops and the count is asked again from the last decoded record's
 * timestamp, so the download resumes where it left off. Records build up across these rounds.
 * ExecuteAsync waits on a completion source that the loop sets, or that the count processor's
 * failure callbacks set.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors
{
    internal class ReadMeasurementsProcessor :
        EcmDriveProcessor<uint, EcmDriveMeasurementsResponse, IReadMeasurementsListener>,
        IReadMeasurementsNumberListener
    {
        /// <summary>
        /// Each record arrives as two reply packets, sequence 0 and 1.
        /// </summary>
        private const int SequenceNo = 2;

        private readonly ReadMeasurementsNumberProcessor _readMeasurementsNumberProcessor;
        private readonly List<EcmDriveRecord> _records;
        private readonly EcmDriveMeasurementsResponse _result;
        private readonly TaskCompletionSource<bool> _isCompleted;

        private ByteArrayCollector _packetCollector;
        private bool _sessionTimeout;
        /// <summary>
        /// Progress total; stays -1 until a positive count is first read.
        /// </summary>
        private int _recordsCount = -1;

        public ReadMeasurementsProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
            _readMeasurementsNumberProcessor = new ReadMeasurementsNumberProcessor(transporter);
            _records = new List<EcmDriveRecord>();
            _result = new EcmDriveMeasurementsResponse();
            _isCompleted = new TaskCompletionSource<bool>();
            _readMeasurementsNumberProcessor.RegisterListener(this);
        }

        protected override async Task<EcmDriveMeasurementsResponse> ExecuteAsync(uint timestamp)
        {
            await ReadMeasurementNumberAsync(timestamp);
            // Waits for whichever path settles first: the read loop, an empty count, or
            // OnFail/OnError. A false result returns null and raises no result event.
            var isSuccess = await _isCompleted.Task;
            if (!isSuccess) return null;
            _result.Records = _records;
            Listeners.DispatchEvents(p => p.OnResult(_result));
            return _result;
        }

        private async Task ReadMeasurementNumberAsync(uint timestamp = 0)
        {
            // A zero timestamp means resume: it takes the last decoded record's timestamp, or
            // stays 0 if nothing has been read yet.
            if (timestamp == 0) timestamp = _records.LastOrDefault()?.Timestamp ?? 0;
            var recordsCount = await _readMeasurementsNumberProcessor.ExecuteCommandAsync(timestamp, false);
            if (recordsCount > 0)
            {
                await ReadMeasurementsAsync(recordsCount);
            }
            else
            {
                _isCompleted.TrySetResult(true);
            }
        }

        private async Task ReadMeasurementsAsync(int recordsCount)
        {
            DispatchProgress(recordsCount);

            for (int recordNo = 1; recordNo <= recordsCount; recordNo++)
            {
                // 56 bytes is two 28-byte payloads, one per sequence packet.
                _packetCollector = new ByteArrayCollector(56);

                for (int sequence = 0; sequence < SequenceNo; sequence++)
                {
                    var sendData = EcmDriveRequestFactory.BuildRetrieveDataRecordsRequest(recordNo, sequence);

                    await Transporter.WriteAndListenSingleNotifyAsync(
                        sendData, OnDataReceivedAsync, this, CommandsConstants.ReadMeasurementsCommand);
                    // OnDataReceivedAsync sets this flag when the drive reports record number
                    // zero. It is cleared before the count is asked again, so the next round
                    // starts clean.
                    if (_sessionTimeout)
                    {
                        _sessionTimeout = false;
                        // The nested call completes the source itself, so this round returns
                        // without setting it.
                        await ReadMeasurementNumberAsync();
                        return;
                    }
                }
            }

            _isCompleted.TrySetResult(true);
        }

        private async Task<bool> OnDataReceivedAsync(byte[] data)
        {
            // Bytes 5 to 8 hold the record number as four ASCII characters.
            var recordNo = ByteASCIIUtils.AsciiToUInt16(data.Skip(5).Take(4).ToArray());
            if (recordNo == 0)
            {
                _sessionTimeout = true;
                return false;
            }

            // Bytes 11 to 38 are this packet's 28-byte share of the record.
            _packetCollector.Collect(data.Skip(11).Take(28).ToArray());

            if (_packetCollector.IsComplete())
            {
                _records.Add(EcmDriveDecoder.DecodeRecord(_packetCollector.GetData()));
                DispatchProgress();
            }

            return await Task.FromResult(false);
        }

        private void DispatchProgress(int recordsCount = -1)
        {
            if (recordsCount > 0)
            {
                // Total is the records already held plus the newly reported remainder; for
                // example, 10 held and 5 reported gives 15.
                _recordsCount = recordsCount + _records.Count;
            }

            Listeners.DispatchEvents(p => p.OnEvent(
                EcmDriveRetrieveDataRecordsEvents.RetrieveRecordsProgressEvent,
                new EcmDriveRecordsProgress
                {
                    Current = _records.Count,
                    Total = _recordsCount
                }));
        }

        void IReadMeasurementsNumberListener.OnMeasurementsNumberRead(int recordsCount)
        {
        }

        /// <summary>
        /// OnFail and OnError come from the count processor, registered in the constructor. They
        /// end the wait with failure.
        /// </summary>
        public void OnFail(System.Exception exception)
        {
            ThrowFailEvents(exception);
            _isCompleted.TrySetResult(false);
        }

        public void OnError(EcmError error)
        {
            ThrowErrorEvents(error);
            _isCompleted.TrySetResult(false);
        }
    }
}
