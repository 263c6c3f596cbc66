/*
 * Sends feature values for a sensor to the API and mirrors them locally. ExecuteAsync first stamps
 * the request with the sensor type id, taken from Asset or, when that is null, WithoutAsset. On
 * success it merges the sent features into the asset's own list, keeping the newest value per key,
 * and saves the asset. When the API result is false, it also keeps the request in
 * SensorFeatureRepository. The callback gets either the sent features or the ApiError.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Extensions;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class AddFeatureUseCase : IUseCase<AddFeatureUseCase.Parameters, AddFeatureUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly AssetRepository _assetRepository;
        private readonly SensorFeatureRepository _sensorFeatureRepository;

        public AddFeatureUseCase(IApiInvoker apiInvoker, AssetRepository assetRepository, SensorFeatureRepository sensorFeatureRepository)
        {
            _apiInvoker = apiInvoker;
            _assetRepository = assetRepository;
            _sensorFeatureRepository = sensorFeatureRepository;
        }

        public async Task ExecuteAsync(Parameters parameters, ICallback callback = null)
        {
            //set sensor type id
            parameters.FeatureRequest.SensorTypeId = (int)parameters.SensorInfo.SensorTypeKey.SensorType;

            // The success handler receives a bool; the asset update and the callback happen
            // whether it is true or false.
            await _apiInvoker.InvokeAsync(SensorApi.PostSensorFeatures(parameters.FeatureRequest).OnSuccess(async result =>
            {
                //Update asset locally
                if (parameters?.Asset?.Sensor?.Features != null)
                {
                    //Remove duplications to avoid warning message
                    parameters.Asset.Sensor.Features = ConcatSensorFeatures(
                        parameters.Asset.Sensor.Features,
                        parameters.FeatureRequest.Features);

                    await _assetRepository.PutAsync(parameters.Asset);
                }

                //sensor configuration would be saved locally
                if (!result)
                {
                    //Save to unsynced
                    await _sensorFeatureRepository.AddOrUpdateAsync(parameters.FeatureRequest);
                }

                // Passes a new list copied from the request, or null when the request has no
                // features.
                callback?.OnAddSensorFeatureSuccess(parameters.FeatureRequest.Features?.ToList());

            }).OnFailure(apiError =>
            {
                callback?.OnAddSensorFeatureError(apiError);
            }));
        }
        
        public void Stop() { }

        /// <summary>
        /// Merges both lists by FeatureKey and keeps the entry with the latest TimeStamp in each
        /// group. Example: existing A@10, B@5 plus new A@20 gives A@20, B@5. Since
        /// OrderByDescending is stable, an equal timestamp keeps the existing entry from features1.
        /// </summary>
        private List<SensorFeatureValueRequest> ConcatSensorFeatures(IList<SensorFeatureValueRequest> features1, IList<SensorFeatureValueRequest> features2)
        {
            return features1
                .Concat(features2)
                .GroupBy(p => p.FeatureKey)
                .Select(p =>
                    p.OrderByDescending(p2 => p2.TimeStamp).FirstOrDefault()
                )
                .ToList();
        }

        public class Parameters
        {
            public AssetExtendedResponse Asset { get; set; }

            public ISensorInformation WithoutAsset { get; set; }

            /// <summary>
            /// Asset wins when both are set; ExecuteAsync needs at least one of them, because it
            /// reads SensorTypeKey from this value.
            /// </summary>
            public ISensorInformation SensorInfo => Asset ?? WithoutAsset;

            public SensorFeatureRequest FeatureRequest { get; set; }
        }

        public interface ICallback
        {
            void OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features);

            void OnAddSensorFeatureError(ApiError error);
        }
    }
}
