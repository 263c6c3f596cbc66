using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Writes the tag configuration to the operational config address, not the device config
    /// address used by the other writers.
    /// </summary>
    internal class WriteConfigProcessor : CoMoProcessor<CoMoTagConfig, bool, IWriteConfigListener>
    {
        public WriteConfigProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(CoMoTagConfig data)
        {
            // Sent under the Common service with ReadLimitType.Config as subtype, the same pair
            // used to identify the config block.
            var sendData = CoMoRequestFactory.BuildWriteRequest(CoMoEncoder.EncodeSensorConfig(data), (byte)ServiceType.Common, (byte)ReadLimitType.Config);

            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.OperationalConfigAddress, sendData, OnDataReceivedAsync, this);
            Listeners.DispatchEvents(p => p.OnConfigWrite());
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // The reply is a single notification, so it is checked as sequence 0 with the final
            // flag passed as true.
            HandleHeaderErrors(header, 0, true);
            return Task.FromResult(false);
        }
    }
}
