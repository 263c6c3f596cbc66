/*
 * Shared EdwinVersion values, each built once from a version string, against which other code
 * compares a sensor's firmware version.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants
{
    public static class FirmwareVersions
    {
        public static EdwinVersion Ver2019_04_03_2 { get; } = new EdwinVersion("2019.04.03.2");

        public static EdwinVersion Ver2019_01_09_1 { get; } = new EdwinVersion("2019.01.09.1");

        public static EdwinVersion Ver3_1_6 { get; } = new EdwinVersion("3.1.6");

        /// <summary>
        /// With Ver3_2_8, this is a cut-off that GetRawDataSize uses to choose the raw data length.
        /// </summary>
        public static EdwinVersion Ver3_1_9 { get; } = new EdwinVersion("3.1.9");

        public static EdwinVersion Ver3_2_4 { get; } = new EdwinVersion("3.2.4");

        public static EdwinVersion Ver3_2_8 { get; } = new EdwinVersion("3.2.8");

    }
}
