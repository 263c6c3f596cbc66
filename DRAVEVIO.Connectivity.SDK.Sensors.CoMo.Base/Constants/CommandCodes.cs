namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    /// <summary>
    /// Member values are taken from OperationTypes, so the bytes sent follow any change made there.
    /// </summary>
    internal enum ServiceType : byte
    {
        Common = OperationTypes.TagConfig,
        Image = OperationTypes.FirmwareType,
        Patch = OperationTypes.CalibrationOffset,
    }

    internal enum ReadLimitType : byte
    {
        Config = 0x00,
    }

    internal enum ImageReadLimitType : byte
    {
        FirmwareJSON = OperationTypes.FirmwareInfo,
        Firmware = OperationTypes.FirmwareVersion,
    }

    /// <summary>
    /// Both members have the value 0x04, so the read and the write send the same command byte and
    /// compare equal.
    /// </summary>
    internal enum RequestCommand : byte
    {
        ReadBatteryMatrix = 0x04,
        WriteBatteryMatrixConfiguration = 0x04,
    }

    internal enum RequestCommandCode : byte
    {
        DeviceConfig = OperationTypes.WirelessHart,
    }

    internal enum DeviceConfigCommandCode : byte
    {
        WirelessHartMAC = OperationTypes.WHMac,
        WirelessHartNetworkID = OperationTypes.WHNetworkID,
        WirelessHartNetworkJoinKey = OperationTypes.WHNetworkJoinKey,
        WirelessHartTagName = OperationTypes.WHNetworkTagName,
    }
}
