using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig.Base;
using System;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig
{
    public class SensorConfigMapperCoMo : ISensorConfigMapper<CoMoTagConfig>
    {
        /// <summary>
        /// TrendInterval counts minutes here, so 60 gives a one-hour interval.
        /// </summary>
        public SensorConfigData Map(CoMoTagConfig sensorConfig)
        {
            if (sensorConfig == null) return null;

            return new SensorConfigData
            {
                MeasurementInterval = TimeSpan.FromMinutes(sensorConfig.TrendInterval),
                SensorData = sensorConfig
            };
        }

        /// <summary>
        /// Writes into the same CoMoTagConfig object held in SensorData and returns it. Returns
        /// null when SensorData is not a CoMoTagConfig.
        /// </summary>
        public CoMoTagConfig Map(SensorConfigData sensorConfigData)
        {
            var sensorConfig = sensorConfigData?.SensorData as CoMoTagConfig;
            if (sensorConfig == null) return null;

            // The cast drops partial minutes, so 90 seconds gives 1.
            sensorConfig.TrendInterval = (ushort)sensorConfigData.MeasurementInterval.TotalMinutes;

            return sensorConfig;
        }
    }
}
