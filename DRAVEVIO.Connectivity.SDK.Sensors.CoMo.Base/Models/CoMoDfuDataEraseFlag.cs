/*
 * Single-bit values combine with |, e.g. Nameplate | TrendData is 5; no Flags attribute is
 * declared.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CoMoDfuDataEraseFlag
    {
        Nameplate = 1 << 0,
        TagConfig = 1 << 1,
        TrendData = 1 << 2,
    }
}
