using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig.Base;
using System;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig
{
    public class SensorConfigMapperSmartHMI : ISensorConfigMapper<SmartHMIConfiguration>
    {
        public SensorConfigData Map(SmartHMIConfiguration sensorConfig)
        {
            if (sensorConfig == null) return null;

            var now = DateTime.UtcNow;
            // The three features share one timestamp, so they read as a single snapshot.
            var sensorConfigData = new SensorConfigData
            {
                new SensorFeatureValueRequest { FeatureKey = SensorFeatureConstants.DeviceModelType, FeatureValue = (int)sensorConfig.DeviceModelType, TimeStamp = now },
                new SensorFeatureValueRequest { FeatureKey = SensorFeatureConstants.MeasurementProtocol, FeatureValue = (int)sensorConfig.MeasurementProtocol, TimeStamp = now },
                new SensorFeatureValueRequest { FeatureKey = SensorFeatureConstants.MeasurementType, FeatureValue = (int)sensorConfig.MeasurementType, TimeStamp = now }
            };
            sensorConfigData.SensorData = sensorConfig;

            return sensorConfigData;
        }

        public SmartHMIConfiguration Map(SensorConfigData sensorConfigData)
        {
            if (sensorConfigData == null) return null;

            // Unlike the other mappers, this one falls back to a new configuration when SensorData
            // is missing or of another type, instead of returning null.
            var sensorConfig = sensorConfigData.SensorData as SmartHMIConfiguration ?? new SmartHMIConfiguration();
            sensorConfig.DeviceModelType = (SmartHMIDeviceModelType)GetInt(sensorConfigData, SensorFeatureConstants.DeviceModelType);
            sensorConfig.MeasurementProtocol = (SmartHMIMeasurementProtocol)GetInt(sensorConfigData, SensorFeatureConstants.MeasurementProtocol);
            sensorConfig.MeasurementType = (SmartHMIMeasurementType)GetInt(sensorConfigData, SensorFeatureConstants.MeasurementType);

            return sensorConfig;
        }

        /// <summary>
        /// An absent key or a null value gives 0, which casts to each enum's zero member.
        /// Convert.ToInt32 throws for text that is not a number, and it rounds halves to even, so
        /// 2.5 gives 2.
        /// </summary>
        private static int GetInt(SensorConfigData sensorConfigData, string featureKey)
        {
            var value = sensorConfigData.Find(f => f.FeatureKey == featureKey)?.FeatureValue;
            return value == null ? 0 : Convert.ToInt32(value);
        }
    }
}
