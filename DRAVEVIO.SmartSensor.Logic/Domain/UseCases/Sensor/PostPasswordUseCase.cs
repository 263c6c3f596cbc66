/*
 * Sends a sensor passkey to the API, using either the restore endpoint or the normal post
 * endpoint. On success it stores the passkey on the sensor info, sometimes posts it as the AID,
 * and saves the asset locally. The sensor info comes from Asset, or from WithoutAsset when no
 * asset is given. ExecuteAsync awaits the API call and reports the outcome through ICallback.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using Refit;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    public class PostPasswordUseCase : IUseCase<PostPasswordUseCase.Parameter, PostPasswordUseCase.ICallback>
    {
        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }

            public ISensorInformation WithoutAsset { get; set; }

            public string Passkey { get; set; }

            public bool RetryOnSyncIfFails { get; set; }

            /// <summary>
            /// Asset takes precedence. WithoutAsset is used only when Asset is null.
            /// </summary>
            public ISensorInformation SensorInfo => Asset ?? WithoutAsset;
        }

        public interface ICallback
        {
            void OnPostPasswordSuccess();
            void OnPostPasswordFail(string error);
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly AssetRepository _assetRepository;

        private PasswordInformation _passwordInfo;
        private Parameter _parameters;
        private ICallback _callback;

        public PostPasswordUseCase(IApiInvoker apiInvoker, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _assetRepository = assetRepository;
        }

        public async Task ExecuteAsync(Parameter parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;

            var sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(_parameters.SensorInfo.SensorTypeKey);
            _passwordInfo = sensorUtils.GetPasswordInformation();

            await PostPasskeyAsync(_parameters.Passkey);
        }

        public void Stop()
        {
        }

        private async Task PostPasskeyAsync(string passkey)
        {
            var sensorId = _parameters.SensorInfo.DeviceID;
            int sensorType = (int)_parameters.SensorInfo.SensorTypeKey.SensorType;
            // A passkey equal to the sensor type's default is sent and stored as null. For
            // example, if DefaultPasskey is "X" and "X" is passed, null goes to the API and to
            // AuthenticationPassKey.
            passkey = passkey == _passwordInfo.DefaultPasskey ? null : passkey;
            var postApiCall =
                _parameters.RetryOnSyncIfFails ?
                SensorApi.RestoreSensorPassKey(sensorId, sensorType, passkey) :
                SensorApi.PostSensorPassKey(sensorId, sensorType, passkey);

            // On failure only the response message is passed to the callback, and nothing is
            // stored.
            await _apiInvoker.InvokeAsync(postApiCall.OnSuccess(async response =>
                {
                    await SavePasskeyChangeAsync(sensorId, sensorType, passkey);
                    _callback?.OnPostPasswordSuccess();
                })
                .OnFailure(resp =>
                {
                    _callback?.OnPostPasswordFail(resp.Message);
                }));
        }

        /// <summary>
        /// The in-memory sensor info is updated first and the AID step follows. Only an Asset is
        /// written to the repository; sensor info passed through WithoutAsset is changed in memory
        /// only.
        /// </summary>
        private async Task SavePasskeyChangeAsync(string sensorId, int sensorType, string passkey)
        {
            _parameters.SensorInfo.AuthenticationPassKey = passkey;
            await SavePasskeyAsAidIfNecessaryAsync(sensorId, sensorType, passkey);

            if (_parameters.Asset != null)
                await _assetRepository.PutAsync(_parameters.Asset);
        }

        private async Task SavePasskeyAsAidIfNecessaryAsync(string sensorId, int sensorType, string passkey)
        {
            // The AID is posted when the sensor type does not support AIDs or the passkey was
            // mapped to null. On success AuthenticationID is set to the same value. A failure of
            // this call is not passed to the callback.
            if (!_passwordInfo.IsAidSupported || passkey == null)
            {
                await _apiInvoker.InvokeAsync(SensorApi.PostSensorAID(sensorId, sensorType, passkey).OnSuccess(resp =>
                {
                    _parameters.SensorInfo.AuthenticationID = passkey;
                }));
            }
        }
    }
}
