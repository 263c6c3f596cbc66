/*
 * Bits 0 to 5 combine with |. Default is 31 (0x1F) and leaves out WirelessHartData, while All is
 * 63 (0x3F) and includes it.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CoMoFactoryResetFlag
    {
        TagConfig = 1 << 0,
        TrendData = 1 << 1,
        Nameplate = 1 << 2,
        Password = 1 << 3,
        Calibration = 1 << 4,
        WirelessHartData = 1 << 5,
        Default = TagConfig | TrendData | Nameplate | Password | Calibration,
        All = TagConfig | TrendData | Nameplate | Password | Calibration | WirelessHartData,
    }
}
