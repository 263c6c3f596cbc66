using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants {
    internal static class VariableTypeExtensions {
        /// <summary>
        /// Hex of the enum value, padded to the width of its underlying type.
        /// </summary>
        public static string GetValue(this VariableType variable) => variable.ToString("X");

        /// <summary>
        /// Gives the read size for each variable: 18 for numeric values, 74 for motor name or
        /// description, and 42 for bearing numbers.
        /// </summary>
        public static int GetSize(this VariableType variable) {
            switch (variable) {
                case VariableType.Temperature:
                case VariableType.RMSVelocityX:
                case VariableType.RMSVelocityY:
                case VariableType.RMSVelocityZ:
                case VariableType.RMSAccelerationX:
                case VariableType.RMSAccelerationY:
                case VariableType.RMSAccelerationZ:
                case VariableType.LineFrequency:
                case VariableType.RunningSpeed:
                case VariableType.LineFreqCalcQuality:
                case VariableType.RunningSpeedCalcQuality:
                case VariableType.TemperatureNDE:
                case VariableType.TemperatureDE:
                case VariableType.NameplateLineFrequency:
                case VariableType.NameplateRunningSpeed:
                case VariableType.NameplateNDEBearingManufacturer:
                case VariableType.NameplateNDEBearingRFID:
                case VariableType.NameplateDEBearingManufacturer:
                case VariableType.NameplateDEBearingRFID:
                case VariableType.CumulativeBattery:
                case VariableType.HighFrequencyRms:
                case VariableType.HighFrequencyCrestFactor:
                    return SensorConstants.ReadFloatRequestSize;
                case VariableType.NameplateMotorName:
                case VariableType.NameplateMotorDescription:
                    return SensorConstants.ReadString64RequestSize;
                case VariableType.NameplateNDEBearingNumber:
                case VariableType.NameplateDEBearingNumber:
                    return SensorConstants.ReadString32RequestSize;
                // Any variable not listed throws, so a new VariableType must be added here before
                // it can be read.
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
