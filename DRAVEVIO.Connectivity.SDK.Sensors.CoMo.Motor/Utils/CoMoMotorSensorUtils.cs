using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils
{
    internal class CoMoMotorSensorUtils
    {
        /// <summary>
        /// Assigns the motor configurations 1, 2, 3 based on what sensor is mounted on
        /// which motor config.
        /// </summary>
        /// <returns>The motor config.</returns>
        /// <param name="nameplate">Nameplate.</param>
        internal static CoMoMotorConfiguration GetSelectedMotorConfig(CoMoMotorNameplate nameplate)
        {
            // Values other than 1, 2 and 3, such as 0, fall back to MotorConfig1, so a result is
            // always returned.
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
    }
}
