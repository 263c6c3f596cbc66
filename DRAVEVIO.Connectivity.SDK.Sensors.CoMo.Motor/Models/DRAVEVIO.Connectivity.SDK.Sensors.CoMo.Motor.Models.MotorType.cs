/*
 * Motor kinds by numeric code; code 1 has no member.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models
{
    public enum MotorType
    {
        Induction = 0,
        Synchronous = 2
    }
}
