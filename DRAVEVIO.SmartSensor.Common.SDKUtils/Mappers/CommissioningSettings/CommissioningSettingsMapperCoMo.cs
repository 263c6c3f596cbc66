/*
 * Builds CoMo calibration data from a list of sensor property key/value responses by looking up
 * each offset under a fixed property key. Each single offset is read through GetFloatOffsetByKey.
 * The accelerometer and magnetometer each combine three axis keys into one MEMS offset object
 * through GetCalibrationMEMSRequestByKeys. When no key yields a value, Map returns null instead of
 * an object with every field empty.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.CommissioningSettings.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.CommissioningSettings
{
    public class CommissioningSettingsMapperCoMo: ICommissioningSettingsMapper<CoMoCalibrationData>
    {
        public CoMoCalibrationData Map(IList<SensorPropertyValueResponse> sensorProperties)
        {
            var commissioningData = new CoMoCalibrationData()
            {
                BatteryVoltageOffset = GetFloatOffsetByKey(sensorProperties, "BatteryVoltageOffset"),
                CPUTemperatureOffset = GetFloatOffsetByKey(sensorProperties, "CPUTemperatureCalibrationOffset"),
                DigitalMicrophoneOffset = GetFloatOffsetByKey(sensorProperties, "DigitalMicrophoneCalibrationOffset"),
                MEMSAccelerometer =
                    GetCalibrationMEMSRequestByKeys(sensorProperties, "MEMSAccelerometerCalibrationOffset(X)", "MEMSAccelerometerCalibrationOffset(Y)",
                        "MEMSAccelerometerCalibrationOffset(Z)"),
                MEMSMagnetometer =
                    GetCalibrationMEMSRequestByKeys(sensorProperties, "MEMSMagnetometerCalibrationOffset(X)", "MEMSMagnetometerCalibrationOffset(Y)",
                        "MEMSMagnetometerCalibrationOffset(Z)"),
                PiezoAccelerometerOffset = GetFloatOffsetByKey(sensorProperties, "PIEZOAccelerometerCalibrationOffset"),
                SkinTemperatureOffset = GetFloatOffsetByKey(sensorProperties, "SkinTemperatureOffset")
            };
            // For example, a list that holds only unrelated keys leaves all seven fields null, so
            // the caller gets null.
            return AllNull(commissioningData) ? null: commissioningData;
        }

        /// <summary>
        /// A MEMS group counts as present as soon as any one of its axes had a value, because
        /// GetCalibrationMEMSRequestByKeys returns null only when all three axes are missing.
        /// </summary>
        private bool AllNull(CoMoCalibrationData calibrationData)
        {
            return !calibrationData.BatteryVoltageOffset.HasValue &&
                   !calibrationData.CPUTemperatureOffset.HasValue &&
                   !calibrationData.DigitalMicrophoneOffset.HasValue &&
                   calibrationData.MEMSAccelerometer == null &&
                   calibrationData.MEMSMagnetometer == null &&
                   !calibrationData.PiezoAccelerometerOffset.HasValue &&
                   !calibrationData.SkinTemperatureOffset.HasValue;
        }
        private float? GetFloatOffsetByKey(IList<SensorPropertyValueResponse> sensorProperties, string key)
        {
            // A null list gives null for every key, so Map(null) returns null. When a key appears
            // more than once, the first matching entry wins. The value is parsed with ParseFloat.
            if (sensorProperties != null && sensorProperties.Any(p => p.PropertyKey == key))
                return sensorProperties.FirstOrDefault(p => p.PropertyKey == key).PropertyValue
                    .ParseFloat();

            return null;
        }

        private CoMoCalibrationMEMSOffset GetCalibrationMEMSRequestByKeys(IList<SensorPropertyValueResponse> sensorProperties, string offsetKeyX,
            string offsetKeyY, string offsetKeyZ)
        {
            var offsetValueX = GetFloatOffsetByKey(sensorProperties, offsetKeyX);
            var offsetValueY = GetFloatOffsetByKey(sensorProperties, offsetKeyY);
            var offsetValueZ = GetFloatOffsetByKey(sensorProperties, offsetKeyZ);
            // A partial set still builds an object. For example, with only the X and Z keys
            // present, CalibrationConstantY stays null.
            if (offsetValueX == null && offsetValueY == null && offsetValueZ == null) return null;

            var calibrationMEMSRequest = new CoMoCalibrationMEMSOffset()
            {
                CalibrationData = new CoMoCalibrationConstantData()
                {
                    CalibrationConstantX = offsetValueX,
                    CalibrationConstantY = offsetValueY,
                    CalibrationConstantZ = offsetValueZ
                }
            };
            return calibrationMEMSRequest;
        }
    }
}
