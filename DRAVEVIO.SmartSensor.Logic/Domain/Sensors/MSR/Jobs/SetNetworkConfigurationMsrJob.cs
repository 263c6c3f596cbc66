/*
 * Assigns a network configuration and then platform credentials to an uncommissioned MSR sensor.
 * After BeginAsync and authentication, the job reads device info and each pass takes at most one
 * step. It fails if the device is already commissioned, otherwise sends a user-entered network
 * setup, otherwise sends the API key and URL, otherwise ends successfully. Every successful
 * command triggers a fresh device info read and another pass. The network and platform flags
 * persist across passes and steer which step comes next. The commissioned flag is reported to the
 * callback in OnEnd.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SetNetworkConfiguration;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Jobs
{
    public class SetNetworkConfigurationMsrJob : SdkJobMsrBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// These constants replace the user's APN and phone number when the GPRS settings mark the
        /// SIM as a DRAVEVIO SIM; username and password are then left unset.
        /// </summary>
        private const string DRAVEVIOSimApn        = "abbservice";
        public const string DRAVEVIOSimPhoneNo     = "*99#";
        private readonly IPopupManager _popup;
        private readonly ISessionStore _sessionStore;
        /// <summary>
        /// This flag is true only when the device reported itself commissioned. It is reset at the
        /// start of every run and forwarded through OnEnd.
        /// </summary>
        private bool _isCommissioned;
        /// <summary>
        /// These flags record whether the network and platform commands succeeded. ExecuteJobAsync
        /// does not reset them, so their values carry over if the same instance runs again.
        /// </summary>
        private bool _initNetwork;
        private bool _initPlatform;

        public SetNetworkConfigurationMsrJob(ILocalization localization, IPopupManager popup, ISessionStore sessionStore)
            : base(localization, popup)
        {
            _popup        = popup;
            _sessionStore = sessionStore;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _isCommissioned = false;

            // Each stage runs only if the previous one returned true, and a false at any stage
            // skips all later work.
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    await ReadAndProcessDeviceInfoAsync();
                }
            }
        }

        private async Task ReadAndProcessDeviceInfoAsync()
        {
            var deviceInfo = await ReadDeviceInfoAsync();

            if (deviceInfo != null)
            {
                await ProcessDeviceInfoAsync(deviceInfo);
            }
        }

        /// <summary>
        /// Example trace: pass one has _initNetwork false, so the network popup runs. If the send
        /// succeeds and the device now reports ConnectionStatus 0 without an API key, pass two
        /// sends the platform key. Pass three, with both flags set and the key reported, calls
        /// EndAsync(true).
        /// </summary>
        private async Task ProcessDeviceInfoAsync(MSRDeviceInfoResponse deviceInfo)
        {
            bool commandSuccess = false;

            if (deviceInfo.IsCommissioned)
            {
                _isCommissioned = true;
                await EndAsync(false, Localization.GetString("Error_SensorAlreadyAssigned"));
                return;
            }

            // Assign network  
            if (!_initNetwork || deviceInfo.ConnectionStatus != 0)
            {
                var networkConfig = await ProvideNetworkConfigurationAsync();

                // Null means the dialog was closed with any result other than Ok, so the job ends
                // as failed without a message.
                if (networkConfig == null)
                {
                    await EndAsync(false);
                    return;
                }

                // A single result both marks the network step done and decides whether device info
                // is read again.
                commandSuccess = _initNetwork = await SetNetworkConfigurationAsync(networkConfig);
            }
            // Set common platform key
            else if(!_initPlatform || !deviceInfo.IsApiKeySet)
            {
                var request = new MSRPlatformEnvironmentRequest
                {
                    ApiKey = _sessionStore.AuthSession.AuthToken,
                    Url    = Configuration.ApiUrl.Replace("V8_3", string.Empty),
                };

                commandSuccess = _initPlatform = await SetCommonPlatformKeyAsync(request);
            }
            // End with success.
            else
            {
                await EndAsync(true);
            }

            // If a command was executed successfully, read the device info again
            if (commandSuccess)
            {
                // This recursive read is the loop. If the command returned false, no new read
                // happens and this pass ends without calling EndAsync.
                await ReadAndProcessDeviceInfoAsync();
            }
        }

        private async Task<MSRNetworkConfigurationRequest> ProvideNetworkConfigurationAsync()
        {
            // The TaskCompletionSource turns the popup's result callback into an awaitable value.
            // TrySetResult keeps only the first result if the callback fires more than once.
            var tcs = new TaskCompletionSource<MSRNetworkConfigurationRequest>();
            await _popup.ShowSetNetworkConfigPopupAsync((result, networkConfig) =>
            {
                var request = result == DialogResult.Ok ? MapNetworkConfiguration(networkConfig) : null;
                tcs.TrySetResult(request);
            });

            return await tcs.Task;
        }
        
        /// <summary>
        /// For a connection type other than Lan or Gprs, the request is returned without a
        /// connection type or any settings assigned.
        /// </summary>
        private MSRNetworkConfigurationRequest MapNetworkConfiguration(NetworkConfiguration config)
        {
            var request = new MSRNetworkConfigurationRequest();

            if (config.ConnectionType == ConnectionType.Lan)
            {
                var lanConfig = config.LanConfig;

                request.ConnectionType = MSRConnectionType.Lan;

                request.Lan.Address    = lanConfig.IPAddress;
                request.Lan.Network    = lanConfig.SubnetMask;
                request.Lan.Gateway    = lanConfig.Gateway;
                // The SDK flag is the inverse of the app's flag: AutoDHCP true gives StaticDhcp
                // false.
                request.Lan.StaticDhcp = !lanConfig.AutoDHCP;
                request.Lan.Dns1       = lanConfig.Dns1;
                request.Lan.Dns2       = lanConfig.Dns2;
            }
            else if (config.ConnectionType == ConnectionType.Gprs)
            {
                var gprsConfig = config.GprsConfig;

                request.ConnectionType = MSRConnectionType.Gprs;

                if (gprsConfig.IsDRAVEVIOSim)
                {
                    request.Gprs.Apn     = DRAVEVIOSimApn;
                    request.Gprs.PhoneNo = DRAVEVIOSimPhoneNo;
                }
                else
                {
                    request.Gprs.Apn      = gprsConfig.APN;
                    request.Gprs.PhoneNo  = gprsConfig.PhoneNo;
                    request.Gprs.Username = gprsConfig.Username;
                    request.Gprs.Password = gprsConfig.Password;
                }
            }

            return request;
        }

        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // The commissioned flag lets the caller tell the "already assigned" failure apart from
            // other failures.
            Callback?.OnEnd(isSuccessful, _isCommissioned, message);
        }
    }
}
