/*
 * Maps generic machine measurement responses to keyed field lists through MeasurementsMapperBase,
 * one list per entry of the response's Trends. Each trend yields three axis accelerations, skin
 * temperature and a derived overall vibration. Firmware 1.2 and later adds three power-related
 * fields. The firmware version comes from the response, falling back to the asset record.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    public class MeasurementsMapperGenericMachine : MeasurementsMapperBase<GenericMachineMeasurementsResponse, GenericMachineTrend>
    {
        /// <summary>
        /// Field names for this sensor type; the power-related ones carry a suffix that sets them
        /// apart from similarly named keys of other sensor types.
        /// </summary>
        internal static class TrendKeys
        {
            internal const string AccXType = "GM_Acc_x";
            internal const string AccYType = "GM_Acc_y";
            internal const string AccZType = "GM_Acc_z";
            internal const string OverallVibrationType = "GM_OverallVibration";
            internal const string SkinTemperatureType = "SkinTemperature";
            
            internal const string BrownOutCounterType = "BrownOutCounter_GenericMachinery";
            internal const string FullStateVoltageType = "FullStateVoltage_GenericMachinery";
            internal const string ZeroStateVoltageType = "ZeroStateVoltage_GenericMachinery";
        }

        public MeasurementsMapperGenericMachine(IAppParameters appParameters) : base(appParameters)
        {
        }

        protected override IList<MeasurementDataField> MapMeasurementPoint(GenericMachineTrend trend, string firmwareVersion)
        {
            // Map object to a list of key-value pairs
            var overallAcceleration = (float) System.Math.Max(trend.AccelerationX, System.Math.Max(trend.AccelerationY, trend.AccelerationZ));
            // Overall vibration is the largest of the three axis accelerations, converted to
            // float. Example: X 0.2, Y 0.5, Z 0.3 gives 0.5.
            var fieldList = new List<MeasurementDataField>
            {
                MeasurementDataField.Build<float>(TrendKeys.AccXType, trend.AccelerationX),
                MeasurementDataField.Build<float>(TrendKeys.AccYType, trend.AccelerationY),
                MeasurementDataField.Build<float>(TrendKeys.AccZType, trend.AccelerationZ),
                MeasurementDataField.Build<float>(TrendKeys.SkinTemperatureType, trend.SkinTemperature),
                MeasurementDataField.Build<float>(TrendKeys.OverallVibrationType, overallAcceleration)
            };

            // The check goes through ToVersion on both sides, so it compares versions rather than
            // raw strings. At 1.2 or later eight fields are returned; below 1.2 only the first
            // five.
            if (firmwareVersion.ToVersion() >= "1.2".ToVersion())
            {
                fieldList.AddRange(new List<MeasurementDataField>
                {
                    MeasurementDataField.Build<byte>(TrendKeys.BrownOutCounterType, trend.BrownOutCounter),
                    MeasurementDataField.Build<ushort>(TrendKeys.FullStateVoltageType, trend.FullStateVoltage),
                    MeasurementDataField.Build<ushort>(TrendKeys.ZeroStateVoltageType, trend.ZeroStateVoltage)
                });
            }
            
            
            return fieldList;
        }
        
        /// <summary>
        /// Every element of Trends becomes one measurement point.
        /// </summary>
        protected override IEnumerable<GenericMachineTrend> GetMeasurementPoints(
            GenericMachineMeasurementsResponse measurements) =>
            measurements.Trends;

        /// <summary>
        /// The point's own timestamp, already in seconds, is used unchanged.
        /// </summary>
        protected override long GetMeasurementPointTimestampSeconds(GenericMachineTrend trend) => trend.TimestampSeconds;

        /// <summary>
        /// A version in the response takes priority over the asset's stored version.
        /// </summary>
        protected override string GetFirmwareVersion(AssetSensorResponse asset, GenericMachineMeasurementsResponse measurements)
            => measurements.FirmwareVersion ?? asset.FirmwareVersion;
    }
}
