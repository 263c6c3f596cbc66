/*
 * Base class for MSR sensor jobs. It wraps each MSR SDK command in a typed async helper that runs
 * the command through the inherited ExecuteCommandAsync and passes this object as the listener,
 * which is why the class implements one listener interface per command. Opening a connection
 * switches the app-wide CheckTimeUseCase off, and closing the connection switches it back on. An
 * MSR error shows a localized communication message and then ends the job as failed. The derived
 * jobs shown call BeginAsync first, then AuthenticateAsync, and only then chain the other helpers
 * inside ExecuteJobAsync.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Jobs
{
    /// <summary>
    /// Implementing every listener interface lets each helper below pass `this` as the listener, so
    /// command results and MSRError reports are delivered back to this job instance.
    /// </summary>
    public abstract class SdkJobMsrBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>,
         IMSRListener,
         IAddAssetListener,
         IMSRProcessorListener,
         IAuthenticateListener,
         IDeviceInfoListener,
         IWriteNameplateListener,
         ISetPlatformEnvironmnetListener,
         ISetNetworkConfigurationListener,
         ITriggerMeasurementListener,
         IReadFirmwareVersionListener,
         IReadNameplateListener,
         IReadMeasurementIntervalListener
         where TParameter : SdkJobParameterBase
         where TCallback : ISdkJobCallback
    {
        public SdkJobMsrBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        { }

        /// <summary>
        /// Overrides the base device lookup so that MSR jobs get a device built by MSRUtils from
        /// the plain device id.
        /// </summary>
        public override DRAVEVIO.Connectivity.SDK.Core.Model.Device GetDevice(string deviceId)
        {
            return MSRUtils.BuildDevice(deviceId);
        }

        /// <summary>
        /// Opens the connection with the device.
        /// </summary>
        /// <returns><c>true</c> if the connection could be opened
        /// otherwise <c>false</c>.</returns>
        protected override Task<bool> OpenConnectionAsync(bool? pairWithDevice)
        {
            // CheckTimeUseCase is disabled before the base class opens the link and stays disabled
            // until CloseConnectionAsync re-enables it; IsEnabled is accessed through the type, so
            // the switch affects every user of that use case, not just this job.
            Domain.UseCases.CheckTimeUseCase.IsEnabled = false;
            return base.OpenConnectionAsync(pairWithDevice);
        }

        /// <summary>
        /// Closes the connection with the device.
        /// </summary>
        /// <returns><c>true</c> if the connection could be closed
        /// otherwise <c>false</c>.</returns>
        protected override Task<bool> CloseConnectionAsync()
        {
            // Re-enabling happens before the base close runs, so it takes effect even if the close
            // itself reports false.
            Domain.UseCases.CheckTimeUseCase.IsEnabled = true;
            return base.CloseConnectionAsync();
        }

        protected async Task<bool> AuthenticateAsync()
        {
            // Authenticate is the only command here that is given a flow event,
            // AuthenticatingEvent; every other helper passes null for that argument.
            var result = await ExecuteCommandAsync(
                MSRCommands.Instance.Authenticate,
                CustomFlowEvents.AuthenticatingEvent, this);

            return result;
        }

        protected async Task<MSRDeviceInfoResponse> ReadDeviceInfoAsync()
        {
            // The derived jobs treat a null result as a failed read and stop processing.
            var result = await ExecuteCommandAsync(MSRCommands.Instance.GetDeviceInfo, null, this);

            return result;
        }

        protected async Task<string> ReadFirmwareVersionAsync()
        {
            var result = await ExecuteCommandAsync(MSRCommands.Instance.ReadFirmware, null, this);

            return result;
        }

        protected async Task<MSRAssetResponse> AddAssetAsync(MSRAssetRequest assetRequest)
        {
            // Commands that send data take the request object as the extra last argument; commands
            // that only read data omit it.
            var result = await ExecuteCommandAsync(MSRCommands.Instance.AddNewAsset, null, this, assetRequest);

            return result;
        }

        protected async Task<MSRNameplateRequest> ReadNameplateAsync()
        {
            var result = await ExecuteCommandAsync(MSRCommands.Instance.ReadNameplate, null, this);

            return result;
        }

        protected async Task<bool> WriteNameplateAsync(MSRNameplateRequest nameplateRequest)
        {
            var result = await ExecuteCommandAsync(
                MSRCommands.Instance.WriteNameplate, null, this, nameplateRequest);

            return result;
        }

        protected async Task<bool> SetCommonPlatformKeyAsync(MSRPlatformEnvironmentRequest environment)
        {
            var result = await ExecuteCommandAsync(
                MSRCommands.Instance.SetPlatformEnvironment, null, this, environment);

            return result;
        }

        protected async Task<bool> SetNetworkConfigurationAsync(MSRNetworkConfigurationRequest network)
        {
            var result = await ExecuteCommandAsync(
                MSRCommands.Instance.SetNetworkConfiguration, null, this, network);

            return result;
        }

        protected async Task<MSRMeasurementIntervalResponse> ReadMeasurementIntervalAsync()
        {
            var result = await ExecuteCommandAsync(MSRCommands.Instance.ReadMeasurementInterval, null, this);

            return result;
        }

        protected async Task<bool> TriggerMeasurementAsync()
        {
            var result = await ExecuteCommandAsync(MSRCommands.Instance.TriggerMeasurement,
                null, this);

            return result;
        }

        /// <summary>
        /// The message is shown to the user and awaited before the job ends, and the same localized
        /// text is handed to EndAsync as the failure message.
        /// </summary>
        public virtual async void OnError(MSRError error)
        {
            var message = Localization.GetString("Text_CommunicatingError");
            await ShowMessageAsync(message);
            await EndAsync(false, message);
        }
    }
}
