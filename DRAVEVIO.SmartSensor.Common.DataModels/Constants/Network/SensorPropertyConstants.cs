/*
 * Holds string keys for sensor properties: identity keys such as ChipID, AuthenticationID and MAC,
 * BLE timing, and calibration offsets for temperature, battery voltage and the MEMS, piezo and
 * microphone sensors. They are compared as exact text.
 */
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network
{
    public static class SensorPropertyConstants
    {
        /// <summary>
        /// Sensor's identificaiton of GUID version 1 Type
        /// </summary>
        public const string ChipId = "ChipID";
        public const string AuthenticationID = "AuthenticationID";
        public const string BleAlwaysOn = "BLEAlwaysON";
        public const string BleOnTime = "BLEOnTime";
        public const string BleOffTime = "BLEOffTime";
        /// <summary>
        /// The text is "AdvertismentInterval", with no BLE prefix, unlike the three keys above.
        /// </summary>
        public const string BleAdvInterval = "AdvertismentInterval";

        /// <summary>
        /// MAC address
        /// </summary>
        public const string MAC = "MAC";

        public const string SelfTestIntervalDay = "SelfTestIntervalDay";
        public const string EnforceFirmwareUpdate = "EnforceFirmwareUpdate";
        public const string BatteryVoltageOffset = "BatteryVoltageOffset";
        public const string SkinTemperatureOffset = "SkinTemperatureOffset";
        /// <summary>
        /// Most offset texts add "Calibration" to the identifier, and the MEMS ones end in the axis
        /// letter in parentheses, such as "MEMSAccelerometerCalibrationOffset(X)".
        /// </summary>
        public const string CPUTemperatureOffset = "CPUTemperatureCalibrationOffset";
        public const string MEMSAccelerometerXOffset = "MEMSAccelerometerCalibrationOffset(X)";
        public const string MEMSAccelerometerYOffset = "MEMSAccelerometerCalibrationOffset(Y)";
        public const string MEMSAccelerometerZOffset = "MEMSAccelerometerCalibrationOffset(Z)";
        public const string MEMSMagnetometerXOffset = "MEMSMagnetometerCalibrationOffset(X)";
        public const string MEMSMagnetometerYOffset = "MEMSMagnetometerCalibrationOffset(Y)";
        public const string MEMSMagnetometerZOffset = "MEMSMagnetometerCalibrationOffset(Z)";
        public const string PiezoAccelerometerOffset = "PIEZOAccelerometerCalibrationOffset";
        public const string DigitalMicrophoneOffset = "DigitalMicrophoneCalibrationOffset";

    }
}
