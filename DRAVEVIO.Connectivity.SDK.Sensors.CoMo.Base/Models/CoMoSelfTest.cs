/*
 * Holds a decoded sensor self-test: identity fields and a CRC at the top, then one object per
 * tested component under SensorSelfTestData. Each component object pairs measured values with a
 * Health object. A Health constructor turns a ushort into flags by reading fixed bit indexes
 * through GetBit, and any bits it does not read are ignored. The result properties have internal
 * setters, so only this assembly fills them, while the Health flags have public setters.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoSelfTest
    {
        /// <summary>
        /// An unsigned 32-bit time value; this type attaches no unit to it.
        /// </summary>
        public uint Time { get; internal set; }

        /// <summary>
        /// Kept as a byte array; nothing here formats it as an address string.
        /// </summary>
        public byte[] BLEMacAddress { get; internal set; }

        /// <summary>
        /// Kept as raw bytes rather than a string, so callers choose the text encoding.
        /// </summary>
        public byte[] BLEName { get; internal set; }

        public byte[] WirelessHARTMacAddr { get; internal set; }

        public CoMoSelfTestData SensorSelfTestData { get; internal set; }

        /// <summary>
        /// Stored only; nothing in this type checks it against the other fields.
        /// </summary>
        public ushort Crc { get; internal set; }

        /// <summary>
        /// One slot per component. Each slot is a reference type and stays null unless the parser
        /// assigns it.
        /// </summary>
        public class CoMoSelfTestData
        {
            public CoMoWHChipSelfTest WhChipSelfTest { get; internal set; }

            public CoMoExFlashSelfTest ExFlashSelfTest { get; internal set; }

            public CoMoRTCSelfTest RTCSelfTest { get; internal set; }

            public CoMoMcuSelfTest McuSelfTest { get; internal set; }

            public CoMoNarrowBandAccSelfTest NarrowBandAccSelfTest { get; internal set; }

            public CoMoWideBandAccSelfTest WideBandAccSelfTest { get; internal set; }

            public CoMoMagnetometerSelfTest MagnetometerSelfTest { get; internal set; }

            public CoMoDigitalMicSelfTest DigitalMicSelfTest { get; internal set; }

            public CoMoTemperatureSelfTest TemperatureSelfTest { get; internal set; }

            public CoMoRSSISelfTestSelfTest RSSISelfTestSelfTest { get; internal set; }
        }

        /// <summary>
        /// Holds chip identity and version bytes next to its health. The lengths of SerialNumber
        /// and SwBuildNumber are set by whatever fills them.
        /// </summary>
        public class CoMoWHChipSelfTest
        {
            public WHChipSelfTestHealth Health { get; internal set; }

            public byte ApiVersion { get; internal set; }

            public byte[] SerialNumber { get; internal set; }

            public byte HwModel { get; internal set; }

            public byte HwRevision { get; internal set; }

            public byte SwMajorRevision { get; internal set; }

            public byte SwMinorRevision { get; internal set; }

            public byte SwPatchNumber { get; internal set; }

            public byte[] SwBuildNumber { get; internal set; }
        }

        /// <summary>
        /// Carries only Health, with no measured values.
        /// </summary>
        public class CoMoExFlashSelfTest
        {

            public ExFlashSelfTestHealth Health { get; internal set; }
        }

        /// <summary>
        /// ComoTime is a raw uint whose unit this type does not define.
        /// </summary>
        public class CoMoRTCSelfTest
        {
            public RTCSelfTestHealth Health { get; internal set; }

            public uint ComoTime { get; internal set; }
        }

        public class CoMoMcuSelfTest
        {
            public McuSelfTestHealth Health { get; internal set; }

            public float MeasureTemperature { get; internal set; }
        }

        /// <summary>
        /// Per-axis statistics. Rms is a float, while Min, Max and Average are shorts limited to
        /// -32768 through 32767.
        /// </summary>
        public class CoMoNarrowBandAccSelfTest
        {
            public NarrowBandAccSelfTestHealth Health { get; internal set; }

            public float RmsX { get; internal set; }

            public short MinX { get; internal set; }

            public short MaxX { get; internal set; }

            public short AverageX { get; internal set; }

            public float RmsY { get; internal set; }

            public short MinY { get; internal set; }

            public short MaxY { get; internal set; }

            public short AverageY { get; internal set; }

            public float RmsZ { get; internal set; }

            public short MinZ { get; internal set; }

            public short MaxZ { get; internal set; }

            public short AverageZ { get; internal set; }
        }

        /// <summary>
        /// The single-axis counterpart of the narrow-band type, with the same Rms, Min, Max and
        /// Average shapes.
        /// </summary>
        public class CoMoWideBandAccSelfTest
        {
            public WideBandAccSelfTestHealth Health { get; internal set; }

            public float Rms { get; internal set; }

            public short Min { get; internal set; }

            public short Max { get; internal set; }

            public short Average { get; internal set; }
        }

        /// <summary>
        /// Uses the same per-axis layout as CoMoNarrowBandAccSelfTest, but its Health has only five
        /// flags.
        /// </summary>
        public class CoMoMagnetometerSelfTest
        {
            public MagnetometerSelfTestHealth Health { get; internal set; }

            public float RmsX { get; internal set; }

            public short MinX { get; internal set; }

            public short MaxX { get; internal set; }

            public short AverageX { get; internal set; }

            public float RmsY { get; internal set; }

            public short MinY { get; internal set; }

            public short MaxY { get; internal set; }

            public short AverageY { get; internal set; }

            public float RmsZ { get; internal set; }

            public short MinZ { get; internal set; }

            public short MaxZ { get; internal set; }

            public short AverageZ { get; internal set; }
        }

        public class CoMoDigitalMicSelfTest
        {
            public DigitalMicSelfTestHealth Health { get; internal set; }

            public float Rms { get; internal set; }

            public short Min { get; internal set; }

            public short Max { get; internal set; }

            public short Average { get; internal set; }
        }

        /// <summary>
        /// SkinTemperature is the only measured value besides Health.
        /// </summary>
        public class CoMoTemperatureSelfTest
        {
            public TemperatureSelfTestHealth Health { get; internal set; }

            public float SkinTemperature { get; internal set; }
        }

        /// <summary>
        /// Both readings are sbyte, so they span -128 to 127 and negative dBm values fit directly.
        /// </summary>
        public class CoMoRSSISelfTestSelfTest
        {

            public RSSISelfTestSelfTestHealth Health { get; internal set; }

            public sbyte CoMoFetchedRSSIdBm { get; internal set; }

            public sbyte CoMoFetchedRSSIChannelIndexdBm { get; internal set; }
        }

        /// <summary>
        /// Unlike the other health types, index 0 here is DeviceConfigNotPresent rather than
        /// CommError. DeviceNotFound is index 1 in every health type except the RSSI one.
        /// </summary>
        public class WHChipSelfTestHealth
        {
            public bool DeviceConfigNotPresent { get; set; }

            public bool DeviceNotFound { get; set; }

            public bool DoNetworkDetected { get; set; }

            /// <summary>
            /// The only constructor takes the raw ushort, so C# supplies no parameterless one and
            /// each health object must be built from a reported value.
            /// </summary>
            public WHChipSelfTestHealth(ushort value)
            {
                DeviceConfigNotPresent = value.GetBit(0);
                DeviceNotFound = value.GetBit(1);
                DoNetworkDetected = value.GetBit(2);
            }
        }

        public class ExFlashSelfTestHealth
        {
            public bool CommError { get; set; }

            public bool DeviceNotFound { get; set; }

            public bool PatternReadBack { get; set; }

            /// <summary>
            /// Reads indexes 0 to 2; any other bits in value are dropped.
            /// </summary>
            public ExFlashSelfTestHealth(ushort value)
            {
                CommError = value.GetBit(0);
                DeviceNotFound = value.GetBit(1);
                PatternReadBack = value.GetBit(2);
            }
        }

        public class RTCSelfTestHealth
        {
            public bool CommError { get; set; }

            public bool DeviceNotFound { get; set; }

            public bool TimeReadBack { get; set; }

            public RTCSelfTestHealth(ushort value)
            {
                CommError = value.GetBit(0);
                DeviceNotFound = value.GetBit(1);
                TimeReadBack = value.GetBit(2);
            }
        }

        public class McuSelfTestHealth
        {
            public bool CommError { get; set; }

            public bool DeviceNotFound { get; set; }

            public bool VerifyCodeCRCFailed { get; set; }

            public bool VerifyRAMFailed { get; set; }

            /// <summary>
            /// Reads indexes 0 to 3; higher bits are ignored.
            /// </summary>
            public McuSelfTestHealth(ushort value)
            {
                CommError = value.GetBit(0);
                DeviceNotFound = value.GetBit(1);
                VerifyCodeCRCFailed = value.GetBit(2);
                VerifyRAMFailed = value.GetBit(3);
            }
        }

        public class NarrowBandAccSelfTestHealth
        {
            public bool CommError { get; set; }

            public bool DeviceNotFound { get; set; }

            /// <summary>
            /// VerifyCodeCRC and VerifyRAM read indexes 2 and 3, the same indexes as the Mcu flags
            /// that end in Failed.
            /// </summary>
            public bool VerifyCodeCRC { get; set; }

            public bool VerifyRAM { get; set; }

            public bool XAxisPosSTFail { get; set; }

            public bool YAxisPosSTFail { get; set; }

            public bool ZAxisPosSTFail { get; set; }

            public bool XAxisNegSTFail { get; set; }

            public bool YAxisNegSTFail { get; set; }

            public bool ZAxisNegSTFail { get; set; }

            /// <summary>
            /// Ten flags on indexes 0 to 9. Positive-direction axis failures take 4 to 6 and
            /// negative ones take 7 to 9, each in X, Y, Z order. Indexes 10 to 15 are ignored.
            /// </summary>
            public NarrowBandAccSelfTestHealth(ushort value)
            {
                CommError = value.GetBit(0);
                DeviceNotFound = value.GetBit(1);
                VerifyCodeCRC = value.GetBit(2);
                VerifyRAM = value.GetBit(3);
                XAxisPosSTFail = value.GetBit(4);
                YAxisPosSTFail = value.GetBit(5);
                ZAxisPosSTFail = value.GetBit(6);
                XAxisNegSTFail = value.GetBit(7);
                YAxisNegSTFail = value.GetBit(8);
                ZAxisNegSTFail = value.GetBit(9);
            }
        }

        public class WideBandAccSelfTestHealth
        {
            public bool CommError { get; set; }

            public bool DeviceNotFound { get; set; }

            /// <summary>
            /// Only indexes 0 and 1 are read. The digital mic and temperature health types use the
            /// same two-flag layout.
            /// </summary>
            public WideBandAccSelfTestHealth(ushort value)
            {
                CommError = value.GetBit(0);
                DeviceNotFound = value.GetBit(1);
            }
        }

        public class MagnetometerSelfTestHealth
        {
            public bool CommError { get; set; }

            public bool DeviceNotFound { get; set; }

            public bool XAxisSTFail { get; set; }

            public bool YAxisSTFail { get; set; }

            public bool ZAxisSTFail { get; set; }

            /// <summary>
            /// Indexes 2 to 4 hold one self-test failure per axis (X, Y, Z), with no positive or
            /// negative split.
            /// </summary>
            public MagnetometerSelfTestHealth(ushort value)
            {
                CommError = value.GetBit(0);
                DeviceNotFound = value.GetBit(1);
                XAxisSTFail = value.GetBit(2);
                YAxisSTFail = value.GetBit(3);
                ZAxisSTFail = value.GetBit(4);
            }
        }

        public class DigitalMicSelfTestHealth
        {
            public bool CommError { get; set; }

            public bool DeviceNotFound { get; set; }

            public DigitalMicSelfTestHealth(ushort value)
            {
                CommError = value.GetBit(0);
                DeviceNotFound = value.GetBit(1);
            }
        }

        public class TemperatureSelfTestHealth
        {
            public bool CommError { get; set; }

            public bool DeviceNotFound { get; set; }

            public TemperatureSelfTestHealth(ushort value)
            {
                CommError = value.GetBit(0);
                DeviceNotFound = value.GetBit(1);
            }
        }

        public class RSSISelfTestSelfTestHealth
        {
            public bool RssiDataCollectionFailed { get; set; }

            /// <summary>
            /// Reads index 0 only; the other fifteen bits are ignored.
            /// </summary>
            public RSSISelfTestSelfTestHealth(ushort value)
            {
                RssiDataCollectionFailed = value.GetBit(0);
            }
        }
    }
}
