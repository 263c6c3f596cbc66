/*
 * Supplies fixed answers that shared sensor logic asks of a CoMo sensor: password rules, offered
 * operating modes, which sensor types may replace it, and whether it counts as active. The only
 * state is the sensor type given to the constructor, which the replacement and activity checks
 * branch on.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Utils
{
    public class CoMoUtils : ISensorUtils
    {
        /// <summary>
        /// Set once in the constructor and read by GetSupportedSensorTypesForReplacement and
        /// IsSensorActive.
        /// </summary>
        private readonly SensorType _sensorType;
        public CoMoUtils(SensorType sensorType)
        {
            _sensorType = sensorType;
        }

        public SensorFeatureRequest BuildSpeedRotationCalibrationFeature(AssetExtendedResponse asset, MeasurementData measurement, SpeedRotationDirection direction)
        {
            // Speed and rotation calibration is not offered here, so any caller reaching this gets
            // NotSupportedException.
            throw new NotSupportedException();
        }

        public SensorFeatureRequest GetAffectedSensorFeaturesByEditAsset(AssetExtendedResponse asset, EditAssetRequest editRequest)
        {
            // Null means editing the asset changes no sensor feature, so callers must accept a
            // null result.
            return null;
        }

        public PasswordInformation GetPasswordInformation()
        {
            return new PasswordInformation()
            {
                DefaultPasskey = "12345crqfr6",
                MinPasswordLength = 8,
                MaxPasswordLength = 32,
                IsNumericPassword = false,
                IsAidSupported = false
            };
        }

        public IEnumerable<OperatingModeItem> GetOperatingModes()
        {
            // Each item pairs a mode with a flag, and only Full is created with true.
            return new[]
            {
                new OperatingModeItem(OperatingMode.Full, true),
                new OperatingModeItem(OperatingMode.PerformanceOnly, false),
                new OperatingModeItem(OperatingMode.OffSleep, false)
            };
        }

        public SensorType[] GetSupportedSensorTypesForReplacement()
        {
            // A pump sensor may be replaced by CoMoOG or CoMoPump; CoMoOG and every other type
            // accept only CoMoOG.
            switch (_sensorType)
            {
                case SensorType.CoMoOG:
                    return new[] { SensorType.CoMoOG };
                case SensorType.CoMoPump:
                    return new[] { SensorType.CoMoOG, SensorType.CoMoPump };
                default:
                    return new[] { SensorType.CoMoOG };
            }
        }

        public bool IsSensorActive(AssetExtendedResponse asset)
        {
            // False only when the type is VacuumSens and the asset range is Close; any other type
            // counts as active whatever its range.
            return _sensorType != SensorType.VacuumSens || asset.SensorRange != SensorRange.Close;
        }
    }
}
