/*
 * Categories of hand-held errors. With no explicit values they run from Generic = 0 to LrcFailure
 * = 5.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public enum HandHeldErrorType
    {
        Generic,
        Recoverable,
        Fatal,
        Communication,
        InvalidResponse,
        LrcFailure
    }
}
