/*
 * Sends a button-block command built from ":LB", the "01" field and the requested button encoded
 * as one byte. It then tells each block-button listener of success once the device's single reply
 * arrives.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    internal class BlockButtonProcessor : HandHeldProcessor<ButtonRequest, bool, IBlockButtonListener>
    {
        public BlockButtonProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(ButtonRequest request)
        {
            // The ButtonRequest value is cast to uint before encoding, so the device receives the
            // enum's underlying number rather than its name.
            byte[] sendData = HandHeldRequestFactory.BuildNoModuleCommand(":LB", "01", HandHeldEncoder.EncodeSingleByte((uint)request));
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this);
            // True is returned whatever the reply contains.
            return true;
        }

        private Task<bool> OnReadyAsync(byte[] data)
        {
            // The reply bytes are ignored. Returning false asks for no further notifications.
            Listeners.DispatchEvents(p => p.OnBlockButtonSuccess());
            return Task.FromResult(false);
        }
    }
}
