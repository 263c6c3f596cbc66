using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig.Base;
using System;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig
{
    public class SensorConfigMapperEdwin : ISensorConfigMapper<EdwinSettings>
    {
        /// <summary>
        /// MeasFreq counts minutes, so 15 gives a 15-minute interval.
        /// </summary>
        public SensorConfigData Map(EdwinSettings sensorConfig)
        {
            if (sensorConfig == null) return null;

            return new SensorConfigData
            {
                MeasurementInterval = TimeSpan.FromMinutes(sensorConfig.MeasFreq),
                SensorData = sensorConfig
            };
        }

        /// <summary>
        /// Changes and returns the EdwinSettings object held in SensorData. Returns null when
        /// SensorData is a different type.
        /// </summary>
        public EdwinSettings Map(SensorConfigData sensorConfigData)
        {
            var sensorConfig = sensorConfigData?.SensorData as EdwinSettings;
            if (sensorConfig == null) return null;

            // Partial minutes are dropped, so 2.5 minutes is stored as 2.
            sensorConfig.MeasFreq = (ushort)sensorConfigData.MeasurementInterval.TotalMinutes;

            return sensorConfig;
        }
    }
}
