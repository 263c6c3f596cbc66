/*
 * Derives motor operating figures from decoded readings: slip from line frequency and measured
 * speed, input power by scaling rated power with the ratio of operating slip to nameplate slip,
 * overload as a percentage of rated power, and a health level from 0 to 2. BuildTrend calls these
 * four in that order, each using the earlier results, while GetSelectedMotorConfig picks one of a
 * nameplate's three configurations.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils
{
    internal class MotorSensorUtils
    {
        internal static float GetOperatingSlip(float lineFrequency, float runningSpeed)
        {
            if (lineFrequency > 0 && runningSpeed > 0)
            {
                // This is the truncated ratio of line frequency to revolutions per second. For
                // example, 50 Hz at 1470 rpm gives 50 / 24.5 = 2.04, cut to 2, so slip is (50 -
                // 1470*2/60) / 50 = 0.02. Non-positive inputs, including the -1 speed kept by the
                // decoder, return 0 instead.
                var synchSpeed = (int)(lineFrequency / (runningSpeed / 60));
                return (lineFrequency - (runningSpeed * synchSpeed / 60.0f)) / lineFrequency;
            }

            return 0;
        }

        internal static SmartSensorMotorConfig GetSelectedMotorConfig(SmartSensorNameplate nameplate)
        {
            switch (nameplate.SelectedMotorConfig)
            {
                case 1:
                    return nameplate.MotorConfig1;
                case 2:
                    return nameplate.MotorConfig2;
                case 3:
                    return nameplate.MotorConfig3;
                default:
                    return nameplate.MotorConfig1;
            }
        }

        internal static float GetOperatingPower(SmartSensorMotorConfig currentMotorConfig, float operatingSlip)
        {
            float inputPower;
            float powerFactorNominal = 0;
            int synchSpeedInt = 0;

            if (currentMotorConfig == null)
            {
                return 0f;
            }

            if (currentMotorConfig.Speed > 0)
            {
                synchSpeedInt = (int)(currentMotorConfig.LineFrequency / (currentMotorConfig.Speed / 60d));
            }

            if (currentMotorConfig.LineFrequency > 0)
            {
                // Nameplate slip uses the same formula as GetOperatingSlip. For example, 50 Hz at
                // 1450 rpm gives ratio 2 and (50 - 48.33) / 50 = 0.0333. If Speed is not positive
                // the ratio stays 0 and this becomes 1.
                powerFactorNominal = (currentMotorConfig.LineFrequency - currentMotorConfig.Speed * synchSpeedInt / 60.0f) / currentMotorConfig.LineFrequency;
            }

            if (powerFactorNominal > 0 && operatingSlip > 0)
            {
                // Operating slip 0.02 against nameplate 0.0333 with Power 7.5 gives 0.6 * 7.5 =
                // 4.5.
                inputPower = operatingSlip / powerFactorNominal * currentMotorConfig.Power;
            }
            else
            {
                inputPower = 0;
            }

            if (inputPower < 0)
            {
                inputPower = 0;
            }

            return inputPower;
        }

        internal static float GetOverload(float inputPower, SmartSensorMotorConfig motorConfig)
        {
            if (motorConfig == null)
            {
                return 0f;
            }
            float ratedPower = motorConfig.Power;
            if (ratedPower == 0)
            {
                return 0f;
            }
            // For example, 4.5 / 7.5 * 100 = 60, while a null config or zero rating returns 0
            // instead of dividing.
            float overLoad = inputPower / ratedPower * 100;
            return overLoad;
        }

        internal static short GetHealth(SmartSensorTrend trendData)
        {
            short health = 0;

            var triggerCheck2 = trendData.InputPower > 110 ||
                                trendData.BrokenRotor > 50 ||
                                trendData.Eccentricity > 50 ||
                                trendData.SkinTemperature > 80;
            var triggerCheck1 = trendData.InputPower > 100 ||
                                trendData.BrokenRotor > 25 ||
                                trendData.Eccentricity > 25 ||
                                trendData.SkinTemperature > 70;

            // The higher level is tested first because any reading past a level-2 threshold also
            // passes its level-1 threshold. With neither tripped, health stays 0.
            if (triggerCheck2)
            {
                health = 2;
            }
            else if (triggerCheck1)
            {
                health = 1;
            }
            return health;
        }
    }
}
