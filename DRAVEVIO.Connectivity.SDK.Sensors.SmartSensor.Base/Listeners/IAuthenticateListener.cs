/*
 * Declares the callback interfaces that SmartSensor command processors report to. Each interface
 * combines ISmartSensorProcessorListener with IDeviceCommandListener<CommandError> and adds
 * callbacks specific to one command. Their argument types match the result types given in
 * SmartSensorBaseCommands, such as float for the battery read and string for firmware, MAC and
 * UID. The three authentication listeners share IAuthenticateListener, so OnAidGenerated is
 * declared only once for the AID, PIN and reset paths.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners
{
    /// <summary>
    /// How authenticate works in SmartSensor:
    /// PIN/Reset      (no auth for now) -> PIN
    /// PIN/Reset/Reset (no auth for now) -> PIN -> Reset
    /// AID/Reset      (no auth for now) -> AID
    /// AID/Reset/Reset (no auth for now) -> AID -> Reset
    /// </summary>
    public interface IAuthenticateListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// Declared once here so the AID, PIN and reset listeners all carry it. The string form
        /// matches the AID input of the AuthenticateAid command.
        /// </summary>
        void OnAidGenerated(string aid);
    }

    public interface IAuthenticateAidListener :
        IAuthenticateListener
    {
        void OnAuthenticateAidSuccess();
    }

    public interface IAuthenticatePinListener :
        IAuthenticateListener
    {
        void OnAuthenticatePinSuccess();
    }

    public interface IAuthenticateResetListener :
        IAuthenticateListener
    {
        void OnAuthenticateResetSuccess();
    }

    public interface IFactoryResetListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnFactoryResetSuccess();
    }

    public interface IReadBatteryListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// The battery value arrives as a float named as a voltage, the same float result type that
        /// the ReadBattery command declares.
        /// </summary>
        void OnBatteryRead(float batteryVoltage);
    }

    public interface IReadConfigListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnConfigRead(SmartSensorTagConfig config);
    }

    public interface ISelfTestListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnSelfTestComplete(SmartSensorSelfTest result);
    }

    public interface IReadFirmwareListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnFirmwareRead(string firmwareVersion);
    }

    public interface IReadMacListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnMacRead(string mac);
    }

    public interface IReadUidListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnUidRead(string uid);
    }

    public interface ISetPowerSavingConfigListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnTimeIntervalSetSuccess();
    }

    public interface ISetSpeedSyncListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnSetStartSyncComplete();
    }

    public interface ISetTimezoneListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnTimezoneSet();
    }

    public interface IWriteConfigListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnConfigWrite();
    }

    public interface IWriteEnableSyncListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// Unlike the other completion callbacks, this one carries a bool, so the outcome is passed
        /// as a value rather than implied by the call itself.
        /// </summary>
        void OnWriteEnableSyncComplete(bool success);
    }

    public interface IWriteFirmwareListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// current and total let a caller work out a fraction; for example, 30 of 120 gives 25
        /// percent. Verifying and updating are separate stage callbacks with no counts.
        /// </summary>
        void OnFirmwareProgress(int current, int total);
        void OnFirmwareVerifing();
        void OnFirmwareUpdating();
        void OnFirmwareUpdateComplete();
    }

    public interface IWriteTimeListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnTimeWriteSuccess();
    }

    public interface IDamageReportListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// Two outcomes are declared, OnDamage with a report and OnNoDamage without one, so an
        /// implementation must handle both.
        /// </summary>
        void OnDamage(SmartSensorDamageReport report);
        void OnNoDamage();
    }

    /// <summary>
    /// Besides progress, this listener also takes IFlowEventListener&lt;byte[]&gt;, which matches
    /// the byte[] result of the ReadRawData command.
    /// </summary>
    public interface IReadRawDataListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>,
        IFlowEventListener<byte[]>
    {
        void OnReadRawDataProgress(int current, int total);
    }

    /// <summary>
    /// Reports a raw trend in three stages, start, progress and end. Only OnRawTrendEnd receives
    /// the byte array.
    /// </summary>
    public interface IReadRawTrendListener :
        ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnRawTrendStart();
        void OnRawTrendProgress(int current, int total);
        void OnRawTrendEnd(byte[] result);
    }
}
