/*
 * Fetches a sensor's backend record through the API invoker and turns it into a SensorInfoResult
 * holding the sensor and its authentication id. Successful lookups are cached per instance, keyed
 * by Parameters, and a cached result is returned without a call when UseCache is set. Each outcome
 * goes both to the optional ICallback and to the returned value.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Network.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class GetSensorInfoUseCase :
        IUseCase<GetSensorInfoUseCase.Parameters, SensorInfoResult, GetSensorInfoUseCase.ICallback>
    {
        public interface ICallback
        {
            void OnGetSensorInfoSuccess(SensorInfoResult result);

            void OnGetSensorInfoFail(ApiError error);
        }

        public class Parameters
        {
            /// <summary>
            /// Sensor EIC Id
            /// </summary>
            public string SensorId { get; set; }
            /// <summary>
            /// Sensor Type
            /// </summary>
            public SensorType SensorType { get; set; }
            /// <summary>
            /// Asset Serial Number (SensorIdentifier)
            /// </summary>
            public string AssetSerialNumber { get; set; }
            public bool UseCache { get; set; } = true;

            /// <summary>
            /// Equality and the hash cover SensorId, SensorType and AssetSerialNumber but not
            /// UseCache. A call with UseCache false therefore still matches, and overwrites, the
            /// cached entry for the same sensor.
            /// </summary>
            public override bool Equals(object obj)
            {
                return obj is Parameters @params &&
                       SensorId == @params.SensorId &&
                       SensorType == @params.SensorType &&
                       AssetSerialNumber == @params.AssetSerialNumber;
            }

            public override int GetHashCode()
            {
                // Combines the fields by repeated multiply-and-add. In the default unchecked
                // context, overflow wraps, and a null string contributes 0.
                int hashCode = -1103594161;
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(SensorId);
                hashCode = hashCode * -1521134295 + SensorType.GetHashCode();
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(AssetSerialNumber);
                return hashCode;
            }
        }


        private readonly IApiInvoker _apiInvoker;
        private readonly IDictionary<Parameters, SensorInfoResult> _resultCache;


        public GetSensorInfoUseCase(IApiInvoker apiInvoker)
        {
            _apiInvoker = apiInvoker;
            _resultCache = new Dictionary<Parameters, SensorInfoResult>();
        }

        public async Task<SensorInfoResult> ExecuteAsync(Parameters parameters, ICallback callback = null)
        {
            // A cache hit reports through the callback and returns the same object, with no
            // network call.
            if (parameters.UseCache && _resultCache.ContainsKey(parameters))
            {
                callback?.OnGetSensorInfoSuccess(_resultCache[parameters]);
                return _resultCache[parameters];
            }

            // Stays null if no handler assigns it. For example, a success with a null sensor
            // leaves it null, and neither callback method runs.
            SensorInfoResult result = null;
            await _apiInvoker.InvokeAsync(
                SensorApi.GetSensor(parameters.SensorId, parameters.SensorType, parameters.AssetSerialNumber)
                    .OnSuccess((SensorResponse sensor) => {
                        if (sensor != null)
                        {
                            var authenticationId = SensorPropertyUtils.GetAuthenticationId(
                                sensor.SensorType.SensorTypeId, sensor.Properties);
                            // Only a non-null success response is cached; the assignment also
                            // replaces an entry left by an earlier call.
                            _resultCache[parameters] = result = new SensorInfoResult
                            {
                                Sensor = sensor,
                                AuthenticationId = authenticationId
                            };
                            callback?.OnGetSensorInfoSuccess(result);
                        }
                    })
                    .OnFailure((error) => {
                        // NotFound counts as success with an empty result, not as an error. Any
                        // other error is returned inside the result and reported through
                        // OnGetSensorInfoFail.
                        if (error.ErrorCode == ApiErrorCode.NotFound)
                        {
                            // NOT cached, it could be added in the future
                            callback?.OnGetSensorInfoSuccess(result = new SensorInfoResult());
                        }
                        else
                        {
                            result = new SensorInfoResult { Error = error };
                            callback?.OnGetSensorInfoFail(error);
                        }
                    }));

            // Holds whatever the handlers assigned by the time InvokeAsync completed.
            return result;
        }

        public void Stop()
        {
        }
    }
}
