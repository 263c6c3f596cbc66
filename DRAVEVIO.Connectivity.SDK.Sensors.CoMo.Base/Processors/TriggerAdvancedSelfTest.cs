/*
 * Asks the sensor to start its advanced self-test, but only for firmware version 5.0.4 or later.
 * The version comes from the request when supplied and is otherwise read from the device. A
 * missing or older version is reported as an error instead of sending anything. Otherwise an empty
 * write request goes to the device-configuration address and one notification is awaited.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using JetBrains.Annotations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    [UsedImplicitly]
    internal class TriggerAdvancedSelfTest: CoMoProcessor<CoMoAdvancedSelfTestRequest, bool, ITriggeredAdvancedSelfTestListener>
    {
        private readonly  ReadFirmwareProcessor _readFirmwareProcessor;
        
        private string _firmwareVersion;

        public TriggerAdvancedSelfTest(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<bool> ExecuteAsync(CoMoAdvancedSelfTestRequest request)
        {
            // A non-null version in the request skips the extra round trip to read it from the
            // device.
            _firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync(null);

            if (_firmwareVersion == null)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
            }
            else if (_firmwareVersion.ToVersion() < "5.0.4".ToVersion())
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FeatureNotSupported));
            }
            else
            {
                var sendData = CoMoRequestFactory.BuildWriteRequest(new byte[0], 0x07, 0x01);
                await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnSelfTestRequestedAsync, this);
            }

            // True is returned on every path that reaches here, error branches included, so it
            // does not reflect the test result.
            return true;
        }

        private Task<bool> OnSelfTestRequestedAsync(byte[] header, byte[] payload)
        {
            // The reply content is not inspected; its arrival alone completes the request.
            return Task.FromResult(true);
        }
    }
}
