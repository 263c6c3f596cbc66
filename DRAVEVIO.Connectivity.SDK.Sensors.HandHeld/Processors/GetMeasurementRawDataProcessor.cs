/*
 * Downloads a measurement's raw samples one page at a time. Each request starts at _pageAddress.
 * The callback collects notifications until end-of-transmission, decodes the page, appends its
 * values to _result and advances _pageAddress by the number of values decoded. ExecuteAsync
 * repeats this until the expected sample count for the data type and sampling frequency is
 * reached.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    internal class GetMeasurementRawDataProcessor : HandHeldProcessor<HandHeldRawDataRequest, HandHeldRawDataResponse, IHandHeldListener>
    {
        private HandHeldRawDataResponse _result;
        private HandHeldRawDataType _rawDataType;

        private List<byte> _collector;
        private int _pageAddress;

        public GetMeasurementRawDataProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
            // This is set on the shared transporter when the processor is built, so it affects
            // every other processor that uses the same transporter.
            transporter.KeepListening = true;
        }

        protected override async Task<HandHeldRawDataResponse> ExecuteAsync(HandHeldRawDataRequest request)
        {
            _rawDataType = request.RawDataType;
            _result = new HandHeldRawDataResponse(_rawDataType);

            // Example: with a sample count of 1024 and pages that decode to 256 values each,
            // requests go out at addresses 0, 256, 512 and 768, and the loop then stops.
            int size = RawDataInformation.GetSampleCount(_rawDataType, request.SamplingFrequency);
            while (_pageAddress < size)
            {
                // Each page gets its own buffer, so the decode sees only that page's bytes.
                _collector = new List<byte>();
                var sendData = HandHeldRequestFactory.BuildGetLastMeasurementRequest(_rawDataType, _pageAddress);
                await Transporter.WriteAndListenNotifyUntilCompletedAsync(sendData, OnReadyAsync, this);
            }

            return _result;
        }

        private Task<bool> OnReadyAsync(byte[] data)
        {
            _collector.AddRange(data);
            if (HandHeldDecoder.IsEot(data))
            {
                int temporaryValuesCount;
                var temporaryResult = HandHeldDecoder.DecodeRawData(_collector.ToArray(), _rawDataType, out temporaryValuesCount);
                _result.Values.AddRange(temporaryResult.Values);
                // Advancing by the decoded count, not a fixed page size, makes the next request
                // start right after the last value received.
                _pageAddress += temporaryValuesCount;
                return Task.FromResult(false);
            }
            else
            {
                return Task.FromResult(true);
            }
        }
    }
}
