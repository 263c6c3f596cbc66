/*
 * Holds the string names of sensor features and settings. They cover power saving, battery, self
 * test, on-demand and raw data collection, speed calibration and sync, WirelessHART joining,
 * commissioning and SALT options. All are compile-time constants, and several differ from their
 * identifiers, so text matching must use the value.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network
{
    public static class SensorFeatureConstants
    {
        public const string PowerSavingMode = "PowerSavingMode";
        public const string PowerSavingConfiguration = "PowerSavingConfiguration";
        public const string SensorSelfTest = "SensorSelfTest";
        public const string BatteryLevel = "BatteryLevel";
        public const string BatteryPercentage = "BatteryPercentage";
        public const string ShockDetection = "ShockDetection";
        /// <summary>
        /// The on-demand request key is "OnDemandDataCollectionRequest", not the identifier's name,
        /// while the response key on the next line matches its identifier.
        /// </summary>
        public const string MeasurementOnDemand = "OnDemandDataCollectionRequest";
        public const string OnDemandDataCollectionResponseMessage = "OnDemandDataCollectionResponseMessage";
        public const string MeasurementInterval = "SensorMeasurementInterval";
        public const string MeasuredCurrent = "MeasuredCurrent";
        public const string EnableAuthentication = "EnableAuthentication";
        /// <summary>
        /// This has the same text as AssetPropertyConstants.MotorType, so the two compare equal.
        /// </summary>
        public const string ShaftRotationType = "ShaftRotationType";
        public const string BLEConnectionImprove = "BLEConnectionImprove";
        public const string SpeedDirectionCalibration = "SpeedDirectionCalibration";
        /// <summary>
        /// Both enable keys differ from their identifiers: the factory reset key is
        /// "EnableResetSensor" and the read-write key is "EnableWriteSensorConfig".
        /// </summary>
        public const string EnableFactoryResetSensor = "EnableResetSensor";
        public const string EnableReadWriteSensorConfig = "EnableWriteSensorConfig";
        public const string EnableSpeedSync = "EnableSpeedSync";
        public const string MasterMotorMAC = "MasterMotorMAC";
        public const string MasterMotorSensorIdentifier = "MasterMotorSensorIdentifier";
        public const string AccelerometerRangeConfiguration = "AccelerometerRangeConfiguration";
        public const string RunningStateCalibration = "RunningStateCalibration";
        
        // New attribute to save calibrated speed for Vibration mode
        public const string OperatingMode = "OperatingMode";
        public const string RMSSpeedOffset = "RMSSpeedOffset";
        public const string RMSSpeedSlope = "RMSSpeedSlope";

        // Wireless HART
        public const string WHNetworkID = "WirelessHART";
        /// <summary>
        /// The network id key is the word "WirelessHART", while the join key and tag name use short
        /// texts with no prefix.
        /// </summary>
        public const string WHNetworkJoinKey = "JoinKey";
        public const string WHNetworkTagName = "TagName";

        public const string BatteryMatrixConfiguration = "BatteryMatrixConfiguration";

        // On-demand data collection
        public const string RawDataCollectionResponseMessage = "RawDataCollectionResponseMessage";
        public const string SensorRSSIValue = "SensorRSSIValue";

        // commissioning setttings
        public const string DeviceModelType = "DeviceModel";
        /// <summary>
        /// The commissioning keys are short words, "Protocol" and "Measurement", and the device
        /// model key is "DeviceModel".
        /// </summary>
        public const string MeasurementProtocol = "Protocol";
        public const string MeasurementType = "Measurement";
        public const string SetCommissioningSettings = "SetCommissioningSettings";
        //SALT measurement config
        public const string EnablePurge = "EnablePurge";
        public const string EnableReplaceCartridge = "EnableReplaceCartridge";

        //SALT parameters
        public const string BatteryMode = "BatteryMode";

        //Raw data collection
        public const string RawDataCollectionParameters = "RawDataCollectionParameters";
        public const string RawDataCollectionRequest = "RawDataCollectionRequest";
        public const string RawDataCollectionResult = "RawDataCollectionResult";
    }
}
