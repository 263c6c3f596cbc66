using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Registers this phone with the cloud before the user signs in.
    /// </summary>
    public class RegisterDeviceUseCase : IUseCase<RegisterDeviceUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _sessionStore;
        private readonly IDeviceParameters _deviceParameters;

        public RegisterDeviceUseCase(IApiInvoker apiInvoker, ISessionStore sessionStore, IDeviceParameters deviceParameters)
        {
            _apiInvoker = apiInvoker;
            _sessionStore = sessionStore;
            _deviceParameters = deviceParameters;
        }

        /// <summary>
        /// The callback is optional. Without one, the registration still runs and still stores the
        /// device UID on success.
        /// </summary>
        public async Task ExecuteAsync(ICallback callback = null)
        {
            // The platform values come from IDeviceParameters, while the UID, app version and
            // device name come from DeviceParameterUtils.
            var request = new DeviceRegisterRequest
            {
                DeviceUID = DeviceParameterUtils.GetDeviceUid(),
                Manufacturer = _deviceParameters.GetManufacturer(),
                Model = _deviceParameters.GetModel(),
                OsType = _deviceParameters.GetOsType(),
                OsVersion = _deviceParameters.GetOsVersion(),
                AppVersion = DeviceParameterUtils.GetAppVersion(),
                DeviceType = DeviceType.Mobile,
                DeviceName = DeviceParameterUtils.GetPhoneType()
            };
            await _apiInvoker.InvokeAsync(DeviceApi.RegisterDevice(request)
                .OnSuccess(response =>
                {
                    // The UID is stored only after the server accepts it. A failed registration
                    // leaves the stored DeviceUid unchanged.
                    _sessionStore.DeviceUid = request.DeviceUID;
                    callback?.OnRegisterSuccess();
                })
                .OnFailure(error => callback?.OnRegisterFail(error)));
        }

        /// <summary>
        /// Nothing is started that could be stopped. ExecuteAsync is a single awaited API call.
        /// </summary>
        public void Stop()
        { }

        public interface ICallback
        {
            void OnRegisterSuccess();
            void OnRegisterFail(ApiError error);
        }
    }
}
