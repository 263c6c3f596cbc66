namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    /// <summary>
    /// Codes restart at 0x00 in every group, so one value has several meanings. For example, 0x01
    /// is MacAddress, NameplateType, TrendOnDemandType, AccRawDataType and more. A code is only
    /// meaningful together with its group.
    /// </summary>
    internal class OperationTypes
    {
        /*Device Config range must be from 0x00 - 0x9F*/
        internal const byte SerialNumber = 0x00;
        internal const byte MacAddress = 0x01;
        internal const byte WirelessHart = 0x02;
        internal const byte BatteryType = 0x04;
        internal const byte RtcType = 0x05;
        internal const byte SelfTest = 0x07;
        internal const byte Reboot = 0x0A;
        internal const byte PairingMode = 0x0E;
        internal const byte CalibrationOffset = 0x0F;

        /*Operational Config range must be from 0xA0 - 0xBF*/
        internal const byte TagConfig = 0x00;
        internal const byte NameplateType = 0x01;
        internal const byte OperatingMode = 0x02;
        internal const byte FirmwareType = 0x03;
        internal const byte MOSchedule = 0x06;
        internal const byte EraseDataOnDfu = 0x09;
        internal const byte FactoryReset = 0x0A;

        /*Condition Monitoring Range for Trend must be from 0x00 - 0x7F, Raw Data is 0x80 - 0xFF*/
        internal const byte ReadTrendType = 0x00;
        internal const byte TrendOnDemandType = 0x01;
        internal const byte ReadSpectrumType = 0x02;
        internal const byte TrendAndSpectrumOnDemandType = 0x03;
        internal const byte SimultaneousRawDataType = 0x09;
        /// <summary>
        /// Belongs to the raw data range, so it does not clash with TrendOnDemandType, which has
        /// the same value.
        /// </summary>
        internal const byte AccRawDataType = 0x01;

        /*DFU Range must be 0xD0 – 0xDF*/
        internal const byte BootloaderRequest = 0x01;
        internal const byte BootloaderRequestWithName = 0x02;

        /*Self Test and RSSI Range must be 0xE0 – 0xEF*/
        internal const byte BasicSelfTest = 0x00;
        internal const byte AdvancedSelfTest = 0x01;
        /// <summary>
        /// The RSSI codes reuse the self-test values 0x00 and 0x01 within the shared 0xE0 range.
        /// </summary>
        internal const byte InitiateRSSI = 0x00;
        internal const byte ReadRSSI = 0x01;

        /*Wireless HART Range must be 0x40 – 0x4F*/
        internal const byte WHMac = 0x00;
        internal const byte WHSerialNumber = 0x01;
        internal const byte WHNetworkID = 0x02;
        internal const byte WHNetworkJoinKey = 0x03;
        internal const byte WHNetworkTagName = 0x04;

        /*Firmware Info Range must be 0xC0 - 0xCF*/
        internal const byte FirmwareInfo = 0x00;

        /*Get Firmware Version*/
        internal const byte FirmwareVersion = 0x01;
    }
}
