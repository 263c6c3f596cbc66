using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig.Base;
using System;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig
{
    public class SensorConfigMapperSmartSensor : ISensorConfigMapper<SmartSensorTagConfig>
    {
        public SensorConfigData Map(SmartSensorTagConfig sensorConfig)
        {
            if (sensorConfig == null) return null;

            return new SensorConfigData
            {
                MeasurementInterval = TimeSpan.FromSeconds(sensorConfig.TrendInterval),
                Range = (AccelerometerRange)sensorConfig.AccSampRange,
                TagUptimeCount = sensorConfig.TagUptimeCount,
                TagLifetimeCount = sensorConfig.TagLifetimeCount,
                SensorData = sensorConfig
            };
        }

        public SmartSensorTagConfig Map(SensorConfigData sensorConfigData)
        {
            var sensorConfig = sensorConfigData?.SensorData as SmartSensorTagConfig;
            if (sensorConfig == null) return null;

            sensorConfig.TrendInterval = (ushort)sensorConfigData.MeasurementInterval.TotalSeconds;
            if (sensorConfigData.Range.HasValue) sensorConfig.AccSampRange = (byte)sensorConfigData.Range.Value;
            sensorConfig.TagUptimeCount = sensorConfigData.TagUptimeCount;
            sensorConfig.TagLifetimeCount = sensorConfigData.TagLifetimeCount;

            return sensorConfig;
        }
    }
}
