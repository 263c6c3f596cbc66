namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors
{
    using System.Threading.Tasks;
    using Base;
    using Core.CommunicationTypes.RestApi;
    using Listeners;
    using Models.Requests;
    using Models.Responses;
    using Services;

    /// <summary>
    /// Logs in to the sensor's web service with the device's name and passkey.
    /// </summary>
    internal class AuthenticateProcessor : MSRProcessor<object, bool, IAuthenticateListener>
    {
        public AuthenticateProcessor(RestApiTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> RequestAsync(object data)
        {
            // Reads the device from the current connection each time, so changes to its passkey
            // apply at the next login.
            var device = Transporter.DeviceConnection.Device;
            var response = await Transporter.ResolveService<IAuthService>().LoginAsync(new MSRLoginRequest
            {
                Username = device.Name,
                Password = device.ConnectionPasskey
            });
            // Assigned even when null, so a failed login also clears any earlier token.
            Transporter.AuthToken = response?.Token;
            return !string.IsNullOrEmpty(Transporter.AuthToken);
        }
    }

    internal class GetDeviceInfoProcessor : MSRProcessor<object, MSRDeviceInfoResponse, IDeviceInfoListener>
    {
        public GetDeviceInfoProcessor(RestApiTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// Returns the task without awaiting it. ExecuteAsync still awaits it inside its try, so an
        /// ApiException is still caught.
        /// </summary>
        protected override Task<MSRDeviceInfoResponse> RequestAsync(object data)
        {
            return Transporter.ResolveService<IDeviceService>().GetDeviceInfoAsync();
        }
    }

    internal class ReadFirmwareProcessor : MSRProcessor<object, string, IReadFirmwareVersionListener>
    {
        public ReadFirmwareProcessor(RestApiTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<string> RequestAsync(object data)
        {
            var deviceInfo = await Transporter.ResolveService<IDeviceService>().GetDeviceInfoAsync();
            // If the device info is null the result is null rather than an exception.
            return deviceInfo?.FirmwareVersion;
        }
    }

    internal class AddAssetProcessor : MSRProcessor<MSRAssetRequest, MSRAssetResponse, IAddAssetListener>
    {
        public AddAssetProcessor(RestApiTransporter transporter) : base(transporter)
        {
        }

        protected override Task<MSRAssetResponse> RequestAsync(MSRAssetRequest data)
        {
            return Transporter.ResolveService<IAssetService>().AddAssetAsync(data);
        }
    }

    internal class ReadNameplateProcessor : MSRProcessor<object, MSRNameplateRequest, IReadNameplateListener>
    {
        public ReadNameplateProcessor(RestApiTransporter transporter) : base(transporter)
        {
        }

        protected override Task<MSRNameplateRequest> RequestAsync(object data)
        {
            return Transporter.ResolveService<IAssetService>().ReadNameplateAsync();
        }
    }

    internal class WriteNameplateProcessor : MSRProcessor<MSRNameplateRequest, bool, IWriteNameplateListener>
    {
        public WriteNameplateProcessor(RestApiTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// Returns true once the call completes. A failed call throws and ends in ExecuteAsync's
        /// catch, which returns false.
        /// </summary>
        protected override async Task<bool> RequestAsync(MSRNameplateRequest data)
        {
            await Transporter.ResolveService<IAssetService>().WriteNameplateAsync(data);
            return true;
        }
    }

    internal class SetPlatformEnvironmentProcessor : MSRProcessor<MSRPlatformEnvironmentRequest, bool, ISetPlatformEnvironmnetListener>
    {
        public SetPlatformEnvironmentProcessor(RestApiTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> RequestAsync(MSRPlatformEnvironmentRequest data)
        {
            // Same rule as WriteNameplate: completing without an exception is the success signal.
            await Transporter.ResolveService<IDeviceService>().SetCommonSensorEnvironmnetAsync(data);
            return true;
        }
    }

    internal class SetNetworkConfigurationProcessor : MSRProcessor<MSRNetworkConfigurationRequest, bool, ISetNetworkConfigurationListener>
    {
        public SetNetworkConfigurationProcessor(RestApiTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> RequestAsync(MSRNetworkConfigurationRequest data)
        {
            // Same rule as WriteNameplate: completing without an exception is the success signal.
            await Transporter.ResolveService<IDeviceService>().SetNetworkConfigurationAsync(data);
            return true;
        }
    }

    internal class ReadMeasurementIntervalProcessor : MSRProcessor<object, MSRMeasurementIntervalResponse, IReadMeasurementIntervalListener>
    {
        public ReadMeasurementIntervalProcessor(RestApiTransporter transporter) : base(transporter)
        {
        }

        protected override Task<MSRMeasurementIntervalResponse> RequestAsync(object data)
        {
            return Transporter.ResolveService<IMeasurementService>().GetMeasurementIntervalAsync();
        }
    }

    internal class TriggerMeasurementProcessor : MSRProcessor<object, bool, ITriggerMeasurementListener>
    {
        public TriggerMeasurementProcessor(RestApiTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> RequestAsync(object data)
        {
            // Same rule as WriteNameplate: completing without an exception is the success signal.
            await Transporter.ResolveService<IMeasurementService>().TriggerMeasurementAsync();
            return true;
        }
    }
}
