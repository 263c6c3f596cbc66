/*
 * Turns one asset and a sensor's raw measurement payload into a MeasurementData record, leaving
 * the sensor-specific parts to subclasses through four abstract hooks. Map rejects empty input,
 * then fills the record with the current whole second, the asset's identifiers, and the firmware
 * and app versions. BuildTrendData walks the measurement points and produces one trend entry per
 * point, with values supplied by MapMeasurementPoint.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base
{
    public abstract class MeasurementsMapperBase<TMeasurementData, TMeasurementPoint> : IMeasurementsMapper<TMeasurementData>
    {
        private readonly IAppParameters _appParameters;

        protected MeasurementsMapperBase(IAppParameters appParameters)
        {
            _appParameters = appParameters;
        }

        /// <summary>
        /// Subclasses return the key/value fields for one point; the firmware version is passed in
        /// so that the field set can differ by version.
        /// </summary>
        protected abstract IList<MeasurementDataField> MapMeasurementPoint(TMeasurementPoint measurementPoint, string firmwareVersion);

        protected abstract IEnumerable<TMeasurementPoint> GetMeasurementPoints(TMeasurementData measurementData);

        protected abstract long GetMeasurementPointTimestampSeconds(TMeasurementPoint measurementPoint);

        protected abstract string GetFirmwareVersion(Common.DataModels.Responses.AssetSensorResponse asset, TMeasurementData measurementData);

        public MeasurementData Map(DataModels.Responses.AssetSensorResponse asset, TMeasurementData measurementData)
        {
            var measurementPoints = GetMeasurementPoints(measurementData);
            // A null or empty point sequence and a null asset both yield null rather than an empty
            // record, so callers must check the result.
            if (measurementPoints?.Any() != true || asset == null) return null;

            // The time is truncated to whole seconds and converted back, so MeasurementTakenOn and
            // the value passed to GenerateUid name the same second.
            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var result = new MeasurementData
            {
                AssetID = asset.AssetID,
                AssetUniqueID = asset.UniqueID,
                MeasurementTakenOn = DateTimeOffset.FromUnixTimeSeconds(now).UtcDateTime,
                UniqueID = asset.UniqueID.GenerateUid(now),
                FirmwareVersion = GetFirmwareVersion(asset, measurementData),
                ApplicationVersion = _appParameters.GetAppVersion(),
                TrendData = BuildTrendData(asset, measurementData)
            };

            return result;
        }

        private IList<MeasurementTrendData> BuildTrendData(DataModels.Responses.AssetSensorResponse asset, TMeasurementData measurementData)
        {
            var trendData = new List<MeasurementTrendData>();
            var measurementPoints = GetMeasurementPoints(measurementData);
            var firmwareVersion = GetFirmwareVersion(asset, measurementData);

            // Trend entries follow the enumeration order of the points. Each entry takes its UID
            // and creation time from the point's own timestamp, not from now, so two points with
            // equal timestamps give GenerateUid the same inputs.
            foreach (var measurementPoint in measurementPoints)
            {
                var timestampSeconds = GetMeasurementPointTimestampSeconds(measurementPoint);
                trendData.Add(new MeasurementTrendData
                {
                    UniqueID = asset.UniqueID.GenerateUid(timestampSeconds),
                    MeasurementCreatedOn = timestampSeconds.FromEpochSeconds(),
                    TrendValues = MapMeasurementPoint(measurementPoint, firmwareVersion)
                });
            }

            return trendData;
        }
    }
}
