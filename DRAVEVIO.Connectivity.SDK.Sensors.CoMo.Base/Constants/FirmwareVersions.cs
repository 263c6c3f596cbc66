/*
 * Firmware version numbers kept as major.minor.patch strings. As strings they need part-by-part
 * numeric parsing to be ordered, since ordinal comparison puts "4.10.0" before "4.9.0". Being
 * const, their values are copied into calling assemblies at compile time.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    public static class FirmwareVersions
    {
        public const string Firmware4_6_5 = "4.6.5";
        public const string Firmware4_7_0 = "4.7.0";
        public const string Firmware4_8_0 = "4.8.0";
        public const string Firmware4_9_0 = "4.9.0";
        public const string Firmware5_0_4 = "5.0.4";
        public const string Firmware5_3_0 = "5.3.0";
        public const string Firmware5_3_1 = "5.3.1";
        public const string Firmware5_3_3 = "5.3.3";
        public const string Firmware5_4_1 = "5.4.1";
        public const string Firmware5_5_4 = "5.5.4";
        public const string Firmware5_6_6 = "5.6.6";
        public const string Firmware5_7_0 = "5.7.0";
    }
}
