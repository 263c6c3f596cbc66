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
    /// Writes the sensor profile and expects one reply frame.
    /// </summary>
    internal class ChangeSensorProfileProcessor : CoMoProcessor<CoMoSensorProfile, bool, IChangeSensorProfileListener>
    {
        public ChangeSensorProfileProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(CoMoSensorProfile data)
        {
            // The profile's numeric value is sent as one byte under NameplateType with sub-code
            // 0x01.
            var sendData = CoMoRequestFactory.BuildWriteRequest((byte)data, OperationTypes.NameplateType, 0x01);

            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.OperationalConfigAddress, sendData, OnDataReceivedAsync, this);
            Listeners.DispatchEvents(p => p.OnSensorProfileChanged());
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // A one-frame reply is required: sequence 0 with EOT set.
            HandleHeaderErrors(header, 0, true);
            return Task.FromResult(false);
        }
    }
}
