/*
 * Turns sensor events into SensorFeatureRequest objects for an asset. The events are operating
 * mode, power saving, commissioning, on-demand and raw data collection outcomes, battery level,
 * RSSI, measurement interval and BLE connection improvement. Most builders wrap one or more
 * key/value Feature entries and pass them with the asset to BuildFeatureRequest. MergeFeatures and
 * BuildSensorConfig instead build a request from the asset alone and assign Features afterwards.
 * Values are either integer codes or whole model objects.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base
{

    public partial class FeatureFactoryBase
    {
        /// <summary>
        /// An immutable key/value pair with an optional timestamp. The private setters leave Build
        /// as the way to create one, and Date is null unless it is given.
        /// </summary>
        protected class Feature
        {
            public static Feature Build(string key, object value, DateTime? date = null)
            {
                return new Feature { Key = key, Value = value, Date = date };
            }

            public string Key { get; private set; }
            public object Value { get; private set; }
            public DateTime? Date { get; private set; }

        }

        public SensorFeatureRequest MergeFeatures(AssetSensorResponse asset, params SensorFeatureRequest[] requests)
        {
            var request = BuildFeatureRequest(asset);
            // The features of every given request are flattened in argument order under the one
            // asset passed here; a null requests array leaves Features null.
            request.Features = requests?.SelectMany(p => p.Features).ToList();

            return request;
        }

        /// <summary>
        /// Generate SensorFeatureRequest per on connect event
        /// </summary>
        public SensorFeatureRequest BuildOperatingModeFeature(AssetSensorResponse asset, OperatingMode operatingMode)
        {
            // The enum is sent as its integer value.
            return BuildFeatureRequest(asset,
                Feature.Build("OperatingMode", (int)operatingMode));
        }

        public SensorFeatureRequest BuildPowerSavingFeature(AssetSensorResponse asset,
           PowerSavingConfig config)
        {
            // Two features are sent: a 1 or 0 flag and the whole config object. The config must
            // not be null, because IsEnabled is read.
            return BuildFeatureRequest(asset,
                Feature.Build("PowerSavingMode", config.IsEnabled ? 1 : 0),
                Feature.Build("PowerSavingConfiguration", config));
        }

        /// <summary>
        /// Build SensorFeatureRequest per published sensor configuration
        /// </summary>
        public SensorFeatureRequest BuildSensorConfig(AssetSensorResponse asset, SensorConfigData sensorConfig)
        {
            var request = BuildFeatureRequest(asset);
            // The configuration object itself becomes Features, rather than being wrapped in
            // Feature entries.
            request.Features = sensorConfig;
            return request;
        }

        /// <summary>
        /// Generate SensorFeatureRequest per on set commissing step
        /// </summary>
        public SensorFeatureRequest BuildSetCommissioningSettingsFeature(AssetSensorResponse asset, bool isConfigured)
        {
            return BuildFeatureRequest(asset,
                Feature.Build("SetCommissioningSettings", isConfigured ? 1 : 0));
        }

        /// <summary>
        /// Generate SensorFeatureRequest per on demand request
        /// </summary>
        public SensorFeatureRequest BuildOnDemandRequest(AssetSensorResponse asset, bool isSuccess, OnDemandCollectionStatus status = (OnDemandCollectionStatus)999)
        {
            // Success sends request code 2 and forces the status to 0 whatever was passed. Failure
            // sends code 3 with the caller's status, which is 999 when omitted. For example,
            // BuildOnDemandRequest(asset, false) yields the values 3 and 999.
            var featureRequest = isSuccess ? 2 : 3;
            if (isSuccess)
            {
                status = 0;
            }
            return BuildFeatureRequest(asset,
                Feature.Build("OnDemandDataCollectionRequest", featureRequest),
                Feature.Build("OnDemandDataCollectionResponseMessage", (int)status));

        }

        public SensorFeatureRequest BuildBatteryFeature(AssetSensorResponse asset, float batteryLevel)
        {
            return BuildFeatureRequest(asset,
                Feature.Build("BatteryLevel", batteryLevel));
        }

        /// <summary>
        /// Generate SensorFeatureRequest per RSSI update
        /// </summary>
        public SensorFeatureRequest BuildRSSIValueFeature(AssetSensorResponse asset, RSSIValueFeatureModel signalStrength)
        {
            return BuildFeatureRequest(asset,
                Feature.Build("SensorRSSIValue", signalStrength));
        }

        /// <summary>
        /// Generate SensorFeatureRequest per measurement request
        /// </summary>
        public SensorFeatureRequest BuildMeasurementIntervalFeature(AssetSensorResponse asset, int value)
        {
            return BuildFeatureRequest(asset,
                Feature.Build("SensorMeasurementInterval", value));
        }

        /// <summary>
        /// Generate SensorFeatureRequest per Rest collect Raw request
        /// </summary>
        public SensorFeatureRequest BuildRawDataStatusRequest(AssetSensorResponse asset, bool isSuccess, OnDemandCollectionStatus status = (OnDemandCollectionStatus)999)
        {
            // The codes work the same way as in BuildOnDemandRequest, with a third feature,
            // RawDataCollectionParameters, whose value is always null.
            var featureRequest = isSuccess ? 2 : 3;
            if (isSuccess)
            {
                status = 0;
            }
            return BuildFeatureRequest(asset,
            Feature.Build("RawDataCollectionRequest", featureRequest),
            Feature.Build("RawDataCollectionResponseMessage", (int)status),
            Feature.Build("RawDataCollectionParameters", null));
        }

        public SensorFeatureRequest BuildBleConnectionImprovment(AssetSensorResponse asset, BleConnectionImproveModel connectionModel)
        {
            return BuildFeatureRequest(asset,
            Feature.Build("BLEConnectionImprove", connectionModel));
        }
    }
}
