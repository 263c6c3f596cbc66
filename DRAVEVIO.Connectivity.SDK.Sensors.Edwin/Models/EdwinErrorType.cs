/*
 * Categories of Edwin sensor failure, from authentication and permission through absent responses
 * to unsupported features.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public enum EdwinErrorType
    {
        Auth,
        Permission,
        CharacteristicNotFound,
        NoResponse,
        FirmwareCouldNotBeRead,
        FeatureNotSupported
    }
}
