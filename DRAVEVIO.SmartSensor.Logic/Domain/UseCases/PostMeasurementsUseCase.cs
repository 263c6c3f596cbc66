/*
 * Uploads one asset's new measurements together with any still cached locally for it, then updates
 * and stores the asset. MergeMeasurementsWithCacheAsync runs first and records the cached entry in
 * _cachedMeasurements, which the success handler deletes. Depending on the flag that handler
 * receives, either the merged batch is cached again through UpdateOfflineMeasurements or the
 * asset's values are refreshed from AssetApi.GetAssets. The asset is then saved and an
 * "AssetUpdated" message is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Data;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class PostMeasurementsUseCase : IUseCase<PostMeasurementsUseCase.Parameter, PostMeasurementsUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ILocalization _localization;
        private readonly AssetRepository _assetRepository;
        private readonly MeasurementDataRepository _measurementDataRepository;
        private Parameter _parameter;
        /// <summary>
        /// Cached record found by MergeMeasurementsWithCacheAsync, or null when there is none; the
        /// success handler reads it.
        /// </summary>
        private MeasurementData _cachedMeasurements;

        public PostMeasurementsUseCase(IApiInvoker apiInvoker, ILocalization localization,
            AssetRepository assetRepository, MeasurementDataRepository measurementDataRepository)
        {
            _apiInvoker = apiInvoker;
            _localization = localization;
            _assetRepository = assetRepository;
            _measurementDataRepository = measurementDataRepository;
        }

        public async Task ExecuteAsync(Parameter parameter, ICallback callback = null)
        {
            _parameter = parameter;

            var measurementData = _parameter.MeasurementData;

            // Merge with offline data
            await MergeMeasurementsWithCacheAsync(measurementData);

            await _apiInvoker.InvokeAsync(MeasurementApi.PostMeasurementDataLoad(measurementData)
                .OnSuccess(async (isOnline) =>
                {
                    // Deleting the old cached record first means the offline branch replaces it
                    // with the merged batch rather than keeping both.
                    if (_cachedMeasurements != null)
                        await _measurementDataRepository.DeleteAsync(_cachedMeasurements);

                    // Update LastSyncTimeStamp, LastMeasurementTimeStamp and asset measurements
                    parameter.Asset.LastSyncTimeStamp = measurementData.GetLastSyncDateTime();
                    parameter.Asset.LastMeasurementTimeStamp = measurementData.GetLastMeasurementDateTime();

                    // When the flag is false, the whole merged batch is stored again, and a later
                    // call merges it back in through MergeMeasurementsWithCacheAsync.
                    if (!isOnline)
                    {
                        await UpdateOfflineMeasurements(measurementData);

                        await _measurementDataRepository.PutAsync(measurementData);
                    }
                    else // the cloud keeps the measurements now: the asset's latest values come from there
                        await _apiInvoker.InvokeAsync(AssetApi.GetAssets(parameter.Asset.OrganizationID)
                            .OnSuccess(assets =>
                            {
                                var asset = assets.FirstOrDefault(p => p.UniqueID == parameter.Asset.UniqueID);
                                // If the asset is missing from the list or its values are null,
                                // the local measurements and health status are kept.
                                parameter.Asset.Measurements = asset?.Measurements ?? parameter.Asset.Measurements;
                                parameter.Asset.HealthStatus = asset?.HealthStatus ?? parameter.Asset.HealthStatus;
                            }));

                    // Runs in both branches, after the timestamps and measurements have been set.
                    await _assetRepository.PutAsync(parameter.Asset);
                    MessagingUtils.Send(parameter.Asset, "AssetUpdated");

                    callback?.OnPostMeasurementsSuccess();
                })
                .OnFailure(apiError =>
                {
                    // Network-unavailable errors pass their own message through, an error code
                    // whose integer value is 412 gets the no-measurements text, and anything else
                    // gets the generic upload error text.
                    var message = apiError.ErrorCode == Common.Network.Error.ApiErrorCode.NetworkUnavailable
                        ? apiError.Message
                        : ((int)apiError.ErrorCode)== 412
                            ? _localization.GetString("Text_NoMeasurementsUploaded")
                            : _localization.GetString("Text_ErrorUploadMeasurements");

                    callback?.OnPostMeasurementsFail(message);
                }));
        }

        public void Stop()
        {

        }

        private async Task MergeMeasurementsWithCacheAsync(MeasurementData measurementData)
        {
            // Needs _parameter, which ExecuteAsync sets before calling this.
            var cachedMeasurements = await _measurementDataRepository.FindAsync(p => p.AssetUniqueID
                == _parameter.Asset.UniqueID);
            _cachedMeasurements = cachedMeasurements;

            if (cachedMeasurements != null)
            {
                if (measurementData.TrendData == null)
                    measurementData.TrendData = new List<MeasurementTrendData>();

                // Incoming trends win over cached ones with the same UniqueID, and ToDictionary
                // throws if the incoming list repeats one. Example: incoming A, B and cached B, C
                // give A, B, C, keeping the incoming B.
                var trendDict = measurementData.TrendData.ToDictionary(p => p.UniqueID, p => p);
                
                foreach (var cachedTrend in cachedMeasurements.TrendData)
                {
                    if (!trendDict.ContainsKey(cachedTrend.UniqueID))
                        measurementData.TrendData.Add(cachedTrend);
                }

            }
        }

        private async Task UpdateOfflineMeasurements(MeasurementData measurementData)
        {
            // OrderBy is stable, so ties on the latest MeasurementCreatedOn go to the trend listed
            // last.
            var lastTrend = measurementData?.TrendData?.OrderBy(p => p.MeasurementCreatedOn).LastOrDefault();

            if (lastTrend?.TrendValues?.Any() == true)
            {
                _parameter.Asset.Measurements = (await FirmwareRepositoryUtils
                    .GetMeasurementsTemplateAsync(_parameter.Asset.FirmwareVersion, _parameter.Asset.SensorTypeKey,
                        _parameter.Asset.ConfigurationProfiles))
                    .Select(p =>
                    {
                        // Template entries with no trend value of the same MeasurementTypeCode get
                        // null and are dropped by the Where below.
                        p.MeasurementValue = lastTrend.TrendValues.FirstOrDefault(t => t.MeasurementTypeCode == p.MeasurementTypeCode)?.Value;
    
                        return p;
                    })
                    .Where(p => !string.IsNullOrEmpty(p.MeasurementValue)).ToList();
            }
            // Cleared on every offline update, even when the newest trend had no values and
            // Measurements was left alone.
            _parameter.Asset.Condition = null;
        }

        public interface ICallback
        {
            void OnPostMeasurementsSuccess();
            void OnPostMeasurementsFail(string message);
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
            public MeasurementData MeasurementData { get; set; }
        }
    }
}
