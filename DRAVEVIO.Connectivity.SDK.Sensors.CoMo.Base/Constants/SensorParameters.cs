/*
 * Byte sizes of fixed-length sensor messages and fields. Each is computed from primitive sizes, so
 * the arithmetic shows the field layout.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    internal class SensorParameters
    {
        internal const int HeaderSize = sizeof(byte) * 2;
        internal const int MetaSize = sizeof(byte) * 3;
        
        internal const int ChecksumSize = sizeof(ushort);
        /// <summary>
        /// 3 + 8 + 8 + 12 = 31 bytes. This is the same mix as CoMoTagConfig: three byte thresholds,
        /// two float frequencies, four ushorts and three uints.
        /// </summary>
        internal const int TagConfigSize = sizeof(byte) * 3 + sizeof(float) * 2 + sizeof(ushort) * 4 + sizeof(uint) * 3;

        internal const int TimeIndexSize = 3;
        internal const int TimeIndexSize5_4_1 = 4;
        internal const int TimeDomainAnalysisSize = sizeof(float) * 2;

        /// <summary>
        /// 10 + 118 + 32 + 4 = 164 bytes.
        /// </summary>
        internal const int SelfTestSize = sizeof(byte) * 10 + sizeof(ushort) * 59 + sizeof(float) * 8 + sizeof(uint);

        internal const int BLENameSize5_0_4 = 16;

        internal const int AuthenticateResponseSize = 31 + 6 + 2;

        /// <summary>
        /// The Acc and Mag requests are 16 bytes each, ADC is 12 and microphone is 24.
        /// </summary>
        internal const int AccRawDataRequestSize = sizeof(byte) * 8 + sizeof(ushort) * 4;
        internal const int MagRawDataRequestSize = sizeof(byte) * 8 + sizeof(ushort) * 4;
        internal const int ADCRawDataRequestSize = sizeof(byte) * 8 + sizeof(ushort) * 2;
        internal const int MicrophoneRawDataRequestSize = sizeof(byte) * 8 + sizeof(ushort) * 8;

        internal const int BatteryMonitoringMatrixSize = 80;

        internal const int BatteryMatrixConfigSize = sizeof(ushort) * 21 + sizeof(byte) * 18;

        /// <summary>
        /// 344 + 18 = 362 bytes, compared with 42 + 18 = 60 for BatteryMatrixConfigSize.
        /// </summary>
        internal const int BattertMatrixConfigSize5_6_6 = sizeof(ushort) * 172 + sizeof(byte) * 18;
        internal const int BatteryMonitoringOpsCount = 13;
        internal const int BatteryMonitoringOpsCount5_6_6 = 17;
        internal const int CrcSize = sizeof(ushort);

        internal const string NewCompanyId = "BD06";
    }
}
