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
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors
{
    /// <summary>
    /// Reads the motor nameplate from the operational config address. A sensor with no nameplate
    /// gives an empty nameplate and OnNoNameplateSet, not an error.
    /// </summary>
    internal class ReadNameplateProcessor : CoMoProcessor<object, CoMoMotorNameplate, IReadNameplateListener>
    {
        private ByteArrayCollector _collector;
        private int _sequenceNumber;
        private bool _noNameplateSet;

        public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<CoMoMotorNameplate> ExecuteAsync(object data)
        {
            // All per-run state is reset here because the instance keeps its fields between calls.
            // A stale collector or sequence number would mix packets from two runs.
            _collector = new ByteArrayCollector(MotorSensorParameters.NameplateSize);
            _sequenceNumber = 0;
            _noNameplateSet = false;
            var sendData = CoMoRequestFactory.BuildReadRequest(OperationTypes.NameplateType, 0x00);

            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress, sendData, OnDataReceivedAsync, this);

            if (_noNameplateSet)
            {
                var emptyNameplate = new CoMoMotorNameplate();
                Listeners.DispatchEvents(p => p.OnNoNameplateSet(emptyNameplate));
                return emptyNameplate;
            }

            var nameplate = CoMoMotorDecoder.BuildNameplate(_collector.GetData());
            Listeners.DispatchEvents(p => p.OnNameplateRead(nameplate));
            return nameplate;
        }

        // A sensor without nameplate answers "no data".
        protected override bool HandleResponseError(CoMoErrorCode errorCode)
        {
            // Only NoData sets the flag. Any other code clears it, so an earlier NoData cannot
            // make a later failure look like a missing nameplate.
            _noNameplateSet = errorCode == CoMoErrorCode.NoData;
            return _noNameplateSet;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // Collect runs before the header check, so the completeness flag passed below already
            // includes this packet's payload.
            _collector.Collect(payload);
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);

            // True keeps listening. The stream ends at the end-of-transmission header.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
