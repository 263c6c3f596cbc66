using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors
{
    /// <summary>
    /// Reads the pump nameplate over the operational-config address. If the sensor reports that no
    /// nameplate is stored, it returns an empty nameplate instead of decoding.
    /// </summary>
    internal class ReadNameplateProcessor : CoMoProcessor<CoMoPumpNameplateReadRequest, CoMoPumpNameplate, IReadNameplateListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private ByteArrayCollector _collector;
        private int _sequenceNumber;
        private bool _noNameplateSet;

        public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        /// <summary>
        /// The request may be null. In that case the firmware version is read from the sensor,
        /// because it fixes both the expected nameplate size and the decode layout.
        /// </summary>
        protected override async Task<CoMoPumpNameplate> ExecuteAsync(CoMoPumpNameplateReadRequest request)
        {
            var firmwareVersion = request?.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();
            if (string.IsNullOrEmpty(firmwareVersion))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
            }

            // These fields are reset on every call so that a reused processor never mixes bytes,
            // sequence numbers or the no-nameplate flag from an earlier read.
            _collector = new ByteArrayCollector(PumpSensorParameters.GetNameplateSize(firmwareVersion));
            _sequenceNumber = 0;
            _noNameplateSet = false;
            var sendData = CoMoRequestFactory.BuildReadRequest(OperationTypes.NameplateType, 0x00);

            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress, sendData, OnDataReceivedAsync, this);

            // This flag is set by HandleResponseError during the transfer. When it is set, the
            // collected bytes are not decoded and listeners get OnNoNameplateSet.
            if (_noNameplateSet)
            {
                var emptyNameplate = new CoMoPumpNameplate();
                Listeners.DispatchEvents(p => p.OnNoNameplateSet(emptyNameplate));
                return emptyNameplate;
            }

            var nameplate = CoMoPumpDecoder.BuildNameplate(_collector.GetData(), firmwareVersion);
            Listeners.DispatchEvents(p => p.OnNameplateRead(nameplate));
            return nameplate;
        }

        // A sensor without nameplate answers "no data".
        protected override bool HandleResponseError(CoMoErrorCode errorCode)
        {
            // Only NoData counts as handled. Every other error code leaves the flag false and
            // returns false.
            _noNameplateSet = errorCode == CoMoErrorCode.NoData;
            return _noNameplateSet;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // The payload is collected first so that the completeness passed to the header check
            // includes this packet.
            _collector.Collect(payload);
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            // Each notification must carry the next sequence number, starting at 0.
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);

            // Returning false at end-of-transmission stops listening for further notifications.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
