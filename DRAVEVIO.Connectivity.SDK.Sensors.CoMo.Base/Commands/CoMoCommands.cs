/*
 * Publishes one shared catalog of device commands. Each property passes a processor type to the
 * inherited New method and casts what comes back to CoMoCommand with three type arguments. Those
 * arguments tie each processor to its listener interface and two value types; for example,
 * ReadBattery pairs IReadBatteryListener with float, the type OnBatteryRead receives. The getters
 * are expression-bodied, so every read calls New again and this class caches nothing.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands
{
    /// <summary>
    /// Six commands have no dedicated listener: ReadTime, WriteMacAddress, WriteSerialNumber,
    /// BootloaderMode, ConfigurePairingMode and Reboot. They use the plain ICoMoProcessorListener
    /// instead.
    /// </summary>
    public class CoMoCommands : CommandsBase
    {
        /// <summary>
        /// Created once when the type is initialised; being readonly, the reference can never be
        /// replaced.
        /// </summary>
        public static readonly CoMoCommands Instance = new CoMoCommands();

        /// <summary>
        /// Protected, so outside callers must go through Instance while subclasses can still extend
        /// the catalog.
        /// </summary>
        protected CoMoCommands()
        {
        }

        /// <summary>
        /// If New returns an object that is not exactly this closed generic type, the cast throws
        /// InvalidCastException when the property is read. A new entry's type arguments must
        /// therefore match what its processor produces.
        /// </summary>
        public CoMoCommand<IAuthenticateListener, string, bool> Authenticate => (CoMoCommand<IAuthenticateListener, string, bool>)New(typeof(AuthenticateProcessor));

        public CoMoCommand<IAuthenticateResetListener, string, bool> AuthenticateReset => (CoMoCommand<IAuthenticateResetListener, string, bool>)New(typeof(AuthenticateResetProcessor));

        public CoMoCommand<IChangeOperatingModeListener, CoMoOperatingMode, bool> ChangeOperatingMode => (CoMoCommand<IChangeOperatingModeListener, CoMoOperatingMode, bool>)New(typeof(ChangeOperatingModeProcessor));

        public CoMoCommand<IChangeSensorProfileListener, CoMoSensorProfile, bool> ChangeSensorProfile => (CoMoCommand<IChangeSensorProfileListener, CoMoSensorProfile, bool>)New(typeof(ChangeSensorProfileProcessor));

        public CoMoCommand<IReadBatteryListener, object, float> ReadBattery => (CoMoCommand<IReadBatteryListener, object, float>)New(typeof(ReadBatteryProcessor));

        public CoMoCommand<IReadConfigListener, object, CoMoTagConfig> ReadConfig => (CoMoCommand<IReadConfigListener, object, CoMoTagConfig>)New(typeof(ReadConfigProcessor));

        public CoMoCommand<IReadFirmwareListener, object, string> ReadFirmware => (CoMoCommand<IReadFirmwareListener, object, string>)New(typeof(ReadFirmwareProcessor));

        public CoMoCommand<IReadRawDataListener, CoMoRawDataRequest, CoMoRawData> ReadRawData => (CoMoCommand<IReadRawDataListener, CoMoRawDataRequest, CoMoRawData>)New(typeof(ReadRawDataProcessor));

        public CoMoCommand<ICoMoProcessorListener, object, long> ReadTime => (CoMoCommand<ICoMoProcessorListener, object, long>)New(typeof(ReadTimeProcessor));

        public CoMoCommand<IWriteConfigListener, CoMoTagConfig, bool> WriteConfig => (CoMoCommand<IWriteConfigListener, CoMoTagConfig, bool>)New(typeof(WriteConfigProcessor));

        public CoMoCommand<ICoMoProcessorListener, byte[], bool> WriteMacAddress => (CoMoCommand<ICoMoProcessorListener, byte[], bool>)New(typeof(WriteMacAddressProcessor));

        public CoMoCommand<ICoMoProcessorListener, string, bool> WriteSerialNumber => (CoMoCommand<ICoMoProcessorListener, string, bool>)New(typeof(WriteSerialNumberProcessor));

        /// <summary>
        /// Takes a long, the same type that ReadTime returns.
        /// </summary>
        public CoMoCommand<IWriteTimeListener, long, bool> WriteTime => (CoMoCommand<IWriteTimeListener, long, bool>)New(typeof(WriteTimeProcessor));

        public CoMoCommand<ICoMoProcessorListener, object, bool> BootloaderMode => (CoMoCommand<ICoMoProcessorListener, object, bool>)New(typeof(BootloaderModeProcessor));

        public CoMoCommand<IReadSelfTestListener, CoMoSelfTestRequest, CoMoSelfTest> ReadSelfTest => (CoMoCommand<IReadSelfTestListener, CoMoSelfTestRequest, CoMoSelfTest>)New(typeof(ReadSelfTestProcessor));

        public CoMoCommand<ITriggeredAdvancedSelfTestListener, CoMoAdvancedSelfTestRequest, bool> TriggerAdvancedSelfTest => (CoMoCommand<ITriggeredAdvancedSelfTestListener, CoMoAdvancedSelfTestRequest, bool>)New(typeof(TriggerAdvancedSelfTest));

        public CoMoCommand<IConfigureDfuDataEraseListener, CoMoDfuDataEraseFlag, bool> ConfigureDfuDataErase => (CoMoCommand<IConfigureDfuDataEraseListener, CoMoDfuDataEraseFlag, bool>)New(typeof(ConfigureDfuDataEraseProcessor));

        public CoMoCommand<IFactoryResetListener, CoMoFactoryResetFlag, bool> FactoryReset => (CoMoCommand<IFactoryResetListener, CoMoFactoryResetFlag, bool>)New(typeof(FactoryResetProcessor));

        public CoMoCommand<IReadBatteryMatrixListener, string, CoMoBatteryMonitoringMatrix> ReadBatteryMatrix => (CoMoCommand<IReadBatteryMatrixListener, string, CoMoBatteryMonitoringMatrix>)New(typeof(ReadBatteryMatrixProcessor));

        public CoMoCommand<IWriteBatteryMatrixConfigurationListener, CoMoBatteryMatrixConfig, bool> WriteBatteryMatrixConfiguration => (CoMoCommand<IWriteBatteryMatrixConfigurationListener, CoMoBatteryMatrixConfig, bool>)New(typeof(WriteBatteryMatrixConfigurationProcessor));

        public CoMoCommand<IWriteCalibrationDataListener, CoMoCalibrationData, bool> WriteCalibrationData => (CoMoCommand<IWriteCalibrationDataListener, CoMoCalibrationData, bool>)New(typeof(WriteCalibrationDataProcessor));

        public CoMoCommand<IWriteCalibrationOffsetListener, CoMoCalibrationOffset, bool> WriteCalibrationOffset => (CoMoCommand<IWriteCalibrationOffsetListener, CoMoCalibrationOffset, bool>)New(typeof(WriteCalibrationOffsetProcessor));

        public CoMoCommand<IReadCalibrationOffsetListener, CalibrationOffsetType, CoMoCalibrationOffset> ReadCalibrationOffset => (CoMoCommand<IReadCalibrationOffsetListener, CalibrationOffsetType, CoMoCalibrationOffset>)New(typeof(ReadCalibrationOffsetProcessor));

        /// <summary>
        /// The property name differs from its processor here: ConfigurePairingMode builds
        /// WritePairingModeProcessor, and Reboot below builds TriggerRebootProcessor.
        /// </summary>
        public CoMoCommand<ICoMoProcessorListener, CoMoPairingMode, bool> ConfigurePairingMode => (CoMoCommand<ICoMoProcessorListener, CoMoPairingMode, bool>)New(typeof(WritePairingModeProcessor));

        public CoMoCommand<ICoMoProcessorListener, object, bool> Reboot => (CoMoCommand<ICoMoProcessorListener, object, bool>)New(typeof(TriggerRebootProcessor));

        /// <summary>
        /// The only entry that passes a second argument, false, to New, and the only one whose
        /// result type is nullable.
        /// </summary>
        public CoMoCommand<IReadBatteryModeListener, string, CoMoBatteryMode?> ReadBatteryMode => (CoMoCommand<IReadBatteryModeListener, string, CoMoBatteryMode?>)New(typeof(ReadBatteryModeProcessor), false);

        /// <summary>
        /// Overrides the base hook with a constant true, so this catalog answers true for every
        /// command it creates.
        /// </summary>
        protected override bool IsConnectionRequired() => true;
    }
}
