/*
 * Reads the drive's nameplate by sending four indexed read requests and collecting 32 bytes from
 * each reply, starting at offset 7, into a 128-byte buffer. Once the collector reports complete,
 * the bytes are decoded into EcmDriveNameplate and listeners are notified.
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
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors
{
    internal class ReadNameplateProcessor : EcmDriveProcessor<object, EcmDriveNameplate, IReadNameplateListener>
    {
        private const int IndexesNumber = 3;

        private readonly ByteArrayCollector _collector;
        private EcmDriveNameplate _nameplate;

        public ReadNameplateProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
            _collector = new ByteArrayCollector(128);
        }

        protected override async Task<EcmDriveNameplate> ExecuteAsync(object _)
        {
            // i runs 0 through 3, so four requests are sent; 4 × 32 = 128 bytes, which matches the
            // collector size.
            for (var i = 0; i <= IndexesNumber; i++)
            {
                var sendData = EcmDriveRequestFactory.BuildReadNameplateRequest(i);
                await Transporter.WriteAndListenSingleNotifyAsync(
                    sendData, OnDataReceivedAsync, this, CommandsConstants.ReadNameplateCommand);
            }

            // Stays null if the collector never completed, for example when a reply failed the
            // base dispatcher's check and its bytes were not collected.
            return _nameplate;
        }

        private async Task<bool> OnDataReceivedAsync(byte[] data)
        {
            _collector.Collect(data.Skip(7).Take(32).ToArray());

            if (_collector.IsComplete())
            {
                _nameplate = EcmDriveDecoder.DecodeNameplate(_collector.GetData());
                Listeners.DispatchEvents(p => p.OnNameplateRead(_nameplate));
            }

            return await Task.FromResult(false);
        }
    }
}
