/*
 * Picture sets that can be requested; All is an alias of Both (0), and AllExceptNameplate is an
 * alias of Asset (1).
 */
namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public enum RequestedPictureTypes
    {
        Both,
        Asset,
        Nameplate,
        All = Both,
        AllExceptNameplate = Asset
    }
}
