using DRAVEVIO.Connectivity.SDK.Core.Command;

// The app's aggregate listeners: one interface per sensor family joining the SDK command listeners its jobs answer.

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners.Common
{
    using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;

    /// <summary>
    /// The short names resolve through the using inside each namespace block, which is looked up
    /// before the file-level using. The same name can therefore mean a different interface in
    /// another family.
    /// </summary>
    public interface ISmartSensorListener : IAuthenticateAidListener, IAuthenticateListener, ISmartSensorProcessorListener,
        IAuthenticatePinListener, IAuthenticateResetListener, IDamageReportListener, IFactoryResetListener, IReadBatteryListener,
        IReadFirmwareListener, IReadMacListener, IReadUidListener, ISetPowerSavingConfigListener, ISetTimezoneListener,
        IWriteFirmwareListener, IWriteTimeListener, IReadRawDataListener, IReadConfigListener, IWriteConfigListener,
        ISetSpeedSyncListener, ISelfTestListener
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners.Common
{
    using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners;

    public interface ISmartSensorMotorListener : IReadNameplateListener, IReadCumulativeListener, IReadTrendListener,
        IWriteCalibratedDataListener, IReadCalibratedDataListener, IReadRawMagnetometerListener, IWriteNameplateListener,
        IReadMeasurementsListener, IWriteSpeedMagRMSListener, IReadTrendOnDemandListener
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners.Common
{
    using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;

    public interface ICoMoListener : IReadBatteryModeListener, IWriteCalibrationDataListener, IAuthenticateListener,
        IAuthenticateResetListener, IFactoryResetListener, IReadFirmwareListener, IChangeSensorProfileListener,
        IWriteBatteryMatrixConfigurationListener, ITriggeredAdvancedSelfTestListener, IChangeOperatingModeListener,
        IReadCalibrationOffsetListener, IWriteConfigListener, IConfigureDfuDataEraseListener, IReadBatteryListener,
        IWriteCalibrationOffsetListener, IReadConfigListener, IReadBatteryMatrixListener, IWriteTimeListener,
        IReadRawDataListener, IReadSelfTestListener
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners.Common
{
    using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;

    /// <summary>
    /// Base here resolves against the enclosing CoMo namespace, giving
    /// CoMo.Base.Listeners.Common.ICoMoListener.
    /// </summary>
    public interface ICoMoOGListener : Base.Listeners.Common.ICoMoListener, IReadWHSettingsListener, IWriteWHSettingsListener,
        IReadMOScheduleListener, IWriteMOScheduleListener
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners.Common
{
    using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;

    /// <summary>
    /// Has the same member list as ICoMoPumpListener, but the names come from the Motor namespace,
    /// so the two are distinct types.
    /// </summary>
    public interface ICoMoMotorListener : IReadTrendListener, IWriteNameplateListener, IReadMeasurementsListener,
        IReadTrendOnDemandListener, IReadNameplateListener
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners.Common
{
    using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;

    public interface ICoMoPumpListener : IReadTrendListener, IWriteNameplateListener, IReadMeasurementsListener,
        IReadTrendOnDemandListener, IReadNameplateListener
    {
    }
}
