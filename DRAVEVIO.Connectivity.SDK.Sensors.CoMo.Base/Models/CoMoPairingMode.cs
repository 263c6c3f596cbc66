/*
 * Starts at 1, so default(CoMoPairingMode), which is 0, names no member.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CoMoPairingMode
    {
        Off = 1,
        JustWorks
    }
}
