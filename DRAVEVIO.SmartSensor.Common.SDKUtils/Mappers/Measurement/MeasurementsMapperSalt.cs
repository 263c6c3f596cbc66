/*
 * Maps a SALT sensor measurement response into measurement fields through the base mapper's hooks.
 * Each response carries a single trend, which becomes the only measurement point and is mapped to
 * the same five fields whatever the firmware version. The point's timestamp is the current UTC
 * time at mapping, while the trend's own Timestamp is reported as the UtcTimeStamp field.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    public class MeasurementsMapperSalt : MeasurementsMapperBase<SALTMeasurementsResponse, SALTTrend>
    {
        /// <summary>
        /// Public names of the five SALT fields, used as keys by MapMeasurementPoint.
        /// </summary>
        public static class TrendKeys
        {
            public const string TxPowerLevel = "TxPowerLevel";
            public const string FillLevel = "FillLevel";
            public const string RunTime = "RunTime";
            public const string DeviceStatus = "DeviceStatus";
            public const string UtcTimeStamp = "UtcTimeStamp";
        }

        public MeasurementsMapperSalt(IAppParameters appParameters) : base(appParameters)
        {
        }

        /// <summary>
        /// Emits the same five fields in fixed order for every trend; firmwareVersion does not
        /// change the result.
        /// </summary>
        protected override IList<MeasurementDataField> MapMeasurementPoint(SALTTrend measurementPoint, string firmwareVersion)
        {
            return new List<MeasurementDataField>
            {
                MeasurementDataField.Build<sbyte>(TrendKeys.TxPowerLevel, measurementPoint.TxPowerLevel),
                MeasurementDataField.Build<ushort>(TrendKeys.FillLevel, measurementPoint.FillLevel),
                MeasurementDataField.Build<byte>(TrendKeys.RunTime, measurementPoint.RunTime),
                MeasurementDataField.Build<byte>(TrendKeys.DeviceStatus, measurementPoint.DeviceStatus),
                MeasurementDataField.Build<uint>(TrendKeys.UtcTimeStamp, measurementPoint.Timestamp)
            };
        }

        /// <summary>
        /// A null response yields null rather than an empty sequence; otherwise the result is a
        /// one-element array holding the response's Trend.
        /// </summary>
        protected override IEnumerable<SALTTrend> GetMeasurementPoints(SALTMeasurementsResponse measurementData) =>
            measurementData == null ? null : new[] { measurementData.Trend };

        /// <summary>
        /// The timestamp is the time of the call, so mapping the same trend twice can give
        /// different timestamps; the trend's own Timestamp is not used here.
        /// </summary>
        protected override long GetMeasurementPointTimestampSeconds(SALTTrend measurementPoint) => DateUtils.GetUtcEpochSecondsFrom(DateTime.UtcNow);

        /// <summary>
        /// The null-conditional gives a null version for a null response, and the asset's firmware
        /// version is never consulted.
        /// </summary>
        protected override string GetFirmwareVersion(AssetSensorResponse asset, SALTMeasurementsResponse measurementData) => measurementData?.FirmwareVersion;
    }
}
