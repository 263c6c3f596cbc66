using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig
{
    public class SensorConfigMapperSmartSensor : ISensorConfigMapper<SmartSensorTagConfig>
    {
        // The range field holds the code of the sensor's accelerometer, a Bosch BMC150 (the self test's BMC temperature is 0.5 K per count
        // from 23 °C, the magnetometer repetitions MagRepXY/MagRepZ are its registers): 3 = 2 g, 5 = 4 g, 8 = 8 g, 12 = 16 g; 0 = auto.
        private static readonly Dictionary<AccelerometerRange, byte> RangeCodes = new Dictionary<AccelerometerRange, byte>
        {
            { AccelerometerRange.Auto, 0 }, { AccelerometerRange.Two, 3 }, { AccelerometerRange.Four, 5 }, { AccelerometerRange.Eight, 8 }, { AccelerometerRange.SixTeen, 12 }
        };

        /// <summary>
        /// TrendInterval counts seconds here, unlike the minutes used by CoMo and Edwin. An
        /// AccSampRange code missing from RangeCodes yields default(AccelerometerRange) from
        /// FirstOrDefault.
        /// </summary>
        public SensorConfigData Map(SmartSensorTagConfig sensorConfig)
        {
            if (sensorConfig == null) return null;

            return new SensorConfigData
            {
                MeasurementInterval = TimeSpan.FromSeconds(sensorConfig.TrendInterval),
                Range = RangeCodes.FirstOrDefault(p => p.Value == sensorConfig.AccSampRange).Key,
                TagUptimeCount = sensorConfig.TagUptimeCount,
                TagLifetimeCount = sensorConfig.TagLifetimeCount,
                SensorData = sensorConfig
            };
        }

        public SmartSensorTagConfig Map(SensorConfigData sensorConfigData)
        {
            var sensorConfig = sensorConfigData?.SensorData as SmartSensorTagConfig;
            if (sensorConfig == null) return null;

            // A ushort holds at most 65,535 seconds, about 18.2 hours. Longer intervals give an
            // unspecified value.
            sensorConfig.TrendInterval = (ushort)sensorConfigData.MeasurementInterval.TotalSeconds;
            // A null Range keeps the stored code. A Range value that is not in RangeCodes throws
            // KeyNotFoundException.
            if (sensorConfigData.Range.HasValue) sensorConfig.AccSampRange = RangeCodes[sensorConfigData.Range.Value];
            sensorConfig.TagUptimeCount = sensorConfigData.TagUptimeCount;
            sensorConfig.TagLifetimeCount = sensorConfigData.TagLifetimeCount;

            return sensorConfig;
        }
    }
}
