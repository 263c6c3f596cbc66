/*
 * Turns one ambient sensor reading into a single measurement point with a temperature trend field
 * and a humidity trend field. The base mapper reaches this code only through the overrides below,
 * which supply the points, the timestamp, the firmware version and the field list.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;


namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    public class MeasurementsMapperAmbient : MeasurementsMapperBase<AmbientMeasurementsResponse, AmbientMeasurementsResponse>
    {
        internal static class TrendKeys
        {
            internal const string AmbientTemperature = "AmbientTemperature";
            internal const string AmbientHumidity = "AmbientHumidity";
        }

        public MeasurementsMapperAmbient(IAppParameters appParameters)
            : base(appParameters)
        {
        }

        protected override IList<MeasurementDataField> MapMeasurementPoint(AmbientMeasurementsResponse measurements, string firmwareVersion)
        {
            var measurementDataFields = new List<MeasurementDataField>
            {
                MeasurementDataField.Build(TrendKeys.AmbientTemperature, measurements.Temperature),
                MeasurementDataField.Build(TrendKeys.AmbientHumidity, measurements.Humidity),
            };

            return measurementDataFields;
        }

        protected override IEnumerable<AmbientMeasurementsResponse> GetMeasurementPoints(AmbientMeasurementsResponse measurements)
        {
            // A null response gives null rather than an empty sequence. A non-null response
            // becomes the only point, so the point type and the response type are the same.
            return measurements == null ? null : new[] { measurements };
        }

        protected override long GetMeasurementPointTimestampSeconds(AmbientMeasurementsResponse measurements)
        {
            return DateUtils.GetUtcEpochSecondsFrom(measurements.Timestamp);
        }

        protected override string GetFirmwareVersion(AssetSensorResponse asset, AmbientMeasurementsResponse measurements)
        {
            // Uses the asset's firmware version when the asset and its version are both non-null,
            // and otherwise the fixed default string.
            return asset?.FirmwareVersion ?? "1.2.99";
        }
    }
}
