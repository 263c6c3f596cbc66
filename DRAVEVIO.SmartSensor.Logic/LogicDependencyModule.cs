/*
 * Wires the application's services into an Autofac container, most of them as per-sensor-family
 * implementations stored under a SensorTypeKey. Load first registers shared infrastructure:
 * scanned view models, use cases, sync tasks, repositories and mappers, plus the SDK managers and
 * singleton services. It then calls one registration method per sensor family. Families that share
 * behavior use a helper (SmartSensor base, Edwin base, CoMo common, SALT base) that takes the key,
 * and each family method adds only what differs. Consumers look up a contract such as
 * ReadNameplate.ISdkJob by the sensor's key, so a family offers only the jobs registered under its
 * key, and a few helpers also add unkeyed defaults whose winner depends on call order.
 */
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Devices;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Ambient.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.DfuSensor.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.HandHeld.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Star.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Ultra.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartHMI.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.GenericMachine.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.GenericMachine.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils;
using DRAVEVIO.SmartSensor.Logic.Localization;
using DRAVEVIO.SmartSensor.Logic.Log;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.Network;
using DRAVEVIO.SmartSensor.Logic.Sync;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Autofac;
using Autofac.Core.NonPublicProperty;
using ConnectivitySDK = DRAVEVIO.Connectivity.SDK;
using DataModels = DRAVEVIO.SmartSensor.Common.DataModels;

namespace DRAVEVIO.SmartSensor.Logic
{
    /// <summary>
    /// Autofac calls Load when this module is applied to a ContainerBuilder, and every registration
    /// below lands in that one builder.
    /// </summary>
    public class LogicDependencyModule : Module
    {
        /// <summary>
        /// Keyed registrations for different keys never collide, but the commissioning and
        /// activation helpers also register ISensorCommissioning and ISensorActivation without a
        /// key. For an unkeyed resolve Autofac returns the last of these. With this order, unkeyed
        /// ISensorActivation is SensorActivationEdwin, because Gearing runs after the CoMo and
        /// SmartSensor families. Unkeyed ISensorCommissioning is SensorCommissioningDefault built
        /// with SALTUltra, because SaltUltra runs last. Reordering these calls changes both
        /// results.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            RegisterCommonDependencies(builder);
            RegisterDfuDependencies(builder);
            RegisterSmartSensorDependencies(builder);
            RegisterPumpSensorDependencies(builder);
            RegisterGenericMachineDependencies(builder);
            RegisterAmbientDependencies(builder);
            RegisterEcmDriveDependencies(builder);
            RegisterCoMoMotorDependencies(builder);
            RegisterCoMoPumpDependencies(builder);
            RegisterCoMoOGDependencies(builder);
            RegisterBearingDependencies(builder);
            RegisterGearingDependencies(builder);
            RegisterMachSenseRDependencies(builder);
            RegisterHandHeldDependencies(builder);
            RegisterSmartHMIDependencies(builder);
            RegisterSaltStarDependencies(builder);
            RegisterSaltUltraDependencies(builder);
        }

        /// <summary>
        /// Nothing registered here is keyed by sensor type. Anything not marked SingleInstance gets
        /// Autofac's default lifetime, which creates a new instance on every resolve.
        /// </summary>
        private static void RegisterCommonDependencies(ContainerBuilder builder)
        {
            // Scans the assembly that holds ViewModelBase. Autofac's assembly scanning takes only
            // concrete classes, so abstract bases are skipped even though IsAssignableFrom matches
            // them. Each match is resolvable by its own class. AutoWireNonPublicProperties also
            // fills the class's non-public properties from the container, not just its constructor
            // parameters.
            builder
                .RegisterAssemblyTypes(typeof(ViewModelBase).Assembly)
                .Where(p => typeof(ViewModelBase).IsAssignableFrom(p) || typeof(IUseCaseBase).IsAssignableFrom(p))
                .AutoWireNonPublicProperties()
                .AsSelf();

            // Components are exposed under every interface they implement rather than under their
            // own class, so consumers must ask for an interface. A class implementing two
            // interfaces is reachable through both.
            builder
                .RegisterAssemblyTypes(typeof(IViewModelComponent).Assembly)
                .Where(p => typeof(IViewModelComponent).IsAssignableFrom(p))
                .AutoWireNonPublicProperties()
                .AsImplementedInterfaces();

            // Every sync task shares the single service ISyncTask. Resolving
            // IEnumerable<ISyncTask> yields one instance per task class, while a plain ISyncTask
            // resolve returns only the last one registered.
            builder.RegisterAssemblyTypes(typeof(ISyncTask).Assembly)
                .Where(p => typeof(ISyncTask).IsAssignableFrom(p)).As<ISyncTask>();

            // Repositories are resolved by concrete class, so a new SqlRepositoryBase subclass in
            // that assembly is picked up without editing this module.
            builder.RegisterAssemblyTypes(typeof(SqlRepositoryBase).Assembly)
                .Where(p => typeof(SqlRepositoryBase).IsAssignableFrom(p)).AsSelf();

            // Register Mapper
            builder.RegisterAssemblyTypes(typeof(ISDKMapper).Assembly)
                .Where(p => p.Namespace?.StartsWith(typeof(ISDKMapper).Namespace) ?? false).AsSelf();

            // Networking
            builder.Register(p => ConnectivityCoreSdk.DeviceManager).As<IDeviceManager>().SingleInstance();
            // As with DeviceManager above, the lambda reads the SDK's static property only on the
            // first resolve, and SingleInstance then keeps whatever object it returned for the
            // container's lifetime.
            builder.Register(p => ConnectivityCoreSdk.ScannerManager).As<IScannerManager>().SingleInstance();
            builder.Register(p => ConnectivityCoreSdk.ConnectionManager).As<IConnectionManager>().SingleInstance();
            // Every caller shares one ApiInvoker instance.
            builder.RegisterType<ApiInvoker>().As<IApiInvoker>().SingleInstance();

            // Register Contracts
            builder.RegisterType<LocalizationManager>().As<ILocalization>().SingleInstance();
            // These contracts are container-wide singletons. Per-resolve view models and jobs
            // therefore share one logger, session store, sync engine and network stack, and any
            // state those objects hold persists across resolves.
            builder.RegisterType<Logger>().As<IAppLogger>().SingleInstance();
            builder.RegisterType<SessionStore>().As<ISessionStore>().SingleInstance();
            builder.RegisterType<SyncEngine>().As<ISyncEngine>().SingleInstance();
            builder.RegisterType<ConnectivityManager>().As<IConnectivityManager>().SingleInstance();
            builder.RegisterType<NetworkHandler>().As<INetworkHandler>().SingleInstance();
            builder.RegisterType<NetworkPlatformFeatures>().As<DataModels.Contracts.IPlatformFeatures>()
                .SingleInstance();
            builder.RegisterType<AuthenticationService>().As<IAuthenticationService>().SingleInstance();

            // This is the only unkeyed IEventTranslator in this module. The sensor-specific
            // translators below use Keyed alone, which does not replace it, so an unkeyed resolve
            // returns EventTranslatorBase. Ambient, SmartHMI, MachSenseR, HandHeld, Dfu and the
            // SALT keys get no keyed translator here.
            builder.RegisterType<EventTranslatorBase>().As<IEventTranslator>();

            // Helpers
            builder.RegisterType<MemoryStorage<AssetExtendedResponse>>().SingleInstance();
            // MemoryStorage, registered just above, is one shared store resolved by its own class,
            // whereas MeasurementUnitUtils is created anew for each resolve.
            builder.RegisterType<MeasurementUnitUtils>().AsSelf();
        }

        /// <summary>
        /// The Dfu key gets only a firmware-writing job. It has no commissioning, translator or
        /// other jobs, so any other keyed lookup under Dfu finds no registration from this module.
        /// </summary>
        private static void RegisterDfuDependencies(ContainerBuilder builder)
        {
            var sensorType = SensorTypeKey.Dfu;
            builder.RegisterType<WriteFirmwareDfuJob>().Keyed<Domain.Sensors.Contracts.Jobs.WriteFirmware.ISdkJob>(sensorType);
        }

        /// <summary>
        /// Shared by the SmartSensor, Pump and GenericMachine families. The family's command set
        /// arrives as commands and is handed to jobs through a TypedParameter, which Autofac
        /// matches to a constructor parameter of that type. For example, when called for Pump,
        /// ReadConfigSmartSensorJob receives PumpSensorCommands.Instance. Only ReadConfig,
        /// WriteConfig and SelfTest get the commands this way; the other jobs here are built from
        /// the container alone.
        /// </summary>
        private static void RegisterSmartSensorBaseDependencies(ContainerBuilder builder, SensorTypeKey key,
            ConnectivitySDK.Sensors.SmartSensor.Base.Commands.SmartSensorBaseCommands commands)
        {
            // Besides its keyed entry, this call adds an unkeyed ISensorCommissioning, and the
            // activation registration below adds an unkeyed ISensorActivation. Families registered
            // later in Load take over both unkeyed resolves.
            RegisterDefaultSensorCommissioning(builder, key);

            builder.RegisterType<FirmwareUtilsSmartSensor>().Keyed<ISensorFirmwareUtils>(key);
            // Connection-improvement settings and firmware utilities are shared classes registered
            // under each family's key.
            builder.RegisterType<ConnectionImprovementConfigSmartSensor>()
                .Keyed<IConnectionImprovementConfig>(key);
            // Commissioning
            builder.RegisterType<SensorActivationSmartSensor>().WithParameter(new TypedParameter(
                    typeof(SensorTypeKey),
                    key)).As<ISensorActivation>()
                .Keyed<ISensorActivation>(key);

            // Job
            builder
                .RegisterType<ReadConfigSmartSensorJob>()
                .WithParameter(new TypedParameter(typeof(ConnectivitySDK.Sensors.SmartSensor.Base.Commands.SmartSensorBaseCommands), commands))
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadConfig.ISdkJob>(key);
            // WriteConfig gets the same commands instance as ReadConfig, so reads and writes go
            // through one command set per family.
            builder
                .RegisterType<WriteConfigSmartSensorJob>()
                .WithParameter(new TypedParameter(typeof(ConnectivitySDK.Sensors.SmartSensor.Base.Commands.SmartSensorBaseCommands), commands))
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteConfig.ISdkJob>(key);
            builder.RegisterType<SelfTestSmartSensorJob>()
                .WithParameter(new TypedParameter(typeof(ConnectivitySDK.Sensors.SmartSensor.Base.Commands.SmartSensorBaseCommands), commands))
                .Keyed<Domain.Sensors.Contracts.Jobs.SelfTest.ISdkJob>(key);
            // From here on no commands parameter is supplied, so these jobs get no family command
            // set from this registration.
            builder.RegisterType<WriteFirmwareSmartSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteFirmware.ISdkJob>(key);
            builder.RegisterType<ShockDetectionSmartSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ShockDetection.ISdkJob>(key);
            builder.RegisterType<ResetSensorDataSmartSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ResetSensorData.ISdkJob>(key);
            builder.RegisterType<PowerSavingSmartSensorJob>().Keyed<Domain.Sensors.Contracts.Jobs.PowerSaving.ISdkJob>(
                key);
            builder.RegisterType<AuthenticateSmartSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.Authenticate.ISdkJob>(key);
            builder.RegisterType<WritePasswordSmartSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WritePassword.ISdkJob>(key);
            builder.RegisterType<ReadFirmwareVersionSmartSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.ISdkJob>(key);
            builder.RegisterType<WriteTimeSmartSensorJob>()
                    .Keyed<Domain.Sensors.Contracts.Jobs.WriteTime.ISdkJob>(key);
        }

        /// <summary>
        /// The SmartSensor key receives the shared base set built with the motor command set, plus
        /// its own translator, nameplate handling, utilities and measurement jobs.
        /// </summary>
        private static void RegisterSmartSensorDependencies(ContainerBuilder builder)
        {
            var sensorType = SensorTypeKey.SmartSensor;
            // SmartSensorCommands.Instance is passed where the helper expects
            // SmartSensorBaseCommands, so it is used as that base type.
            RegisterSmartSensorBaseDependencies(builder, sensorType, ConnectivitySDK.Sensors.SmartSensor.Motor.Commands.SmartSensorCommands.Instance);

            // Translators
            builder.RegisterType<EventTranslatorSmartSensor>()
                .Keyed<IEventTranslator>(sensorType);
            builder.RegisterType<NameplateModelBuilderSmartSensor>()
                .Keyed<INameplateModelBuilder>(sensorType);
            builder.RegisterType<NameplateValidatorSmartSensor>()
                .Keyed<INameplateValidator>(sensorType);
            // The motor-specific utilities answer ISensorUtils lookups for the SmartSensor key.
            builder.RegisterType<SmartSensorMotorUtils>().Keyed<ISensorUtils>(sensorType);

            // Jobs
            builder
                .RegisterType<LoadMeasurementsSmartSensorJob>()
                    .Keyed<Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(sensorType)
                    .SingleInstance();
            // The LoadMeasurements job just above is SingleInstance, so one object per key lives
            // as long as the container and any state it keeps carries over between loads.
            // ReadNameplate and the other jobs below are created fresh on every resolve.
            builder
                .RegisterType<ReadNameplateSmartSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(sensorType);
            builder
                .RegisterType<WriteNameplateSmartSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob>(sensorType);
            builder
                .RegisterType<WriteCalibratedDataSmartSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteCalibratedData.ISdkJob>(sensorType);
            builder
                .RegisterType<ReadCalibratedDataSmartSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadCalibratedData.ISdkJob>(sensorType);
            builder
                .RegisterType<LoadOnDemandMeasurementsSmartSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.LoadOnDemandMeasurement.ISdkJob>(sensorType);
            builder
                .RegisterType<SetSynchronizationSmartSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.SetSynchronization.ISdkJob>(sensorType);
            builder
                .RegisterType<ReadSensorValuesSmartSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadSensorValues.ISdkJob>(sensorType);
            // Here RetrieveRawData gets the motor command set explicitly. The Pump and
            // GenericMachine registrations of the same class pass no such parameter.
            builder.RegisterType<RetrieveRawDataSmartSensorJob>()
                    .WithParameter(new TypedParameter(typeof(ConnectivitySDK.Sensors.SmartSensor.Base.Commands.SmartSensorBaseCommands), ConnectivitySDK.Sensors.SmartSensor.Motor.Commands.SmartSensorCommands.Instance))
                    .Keyed<Domain.Sensors.Contracts.Jobs.RetrieveRawData.ISdkJob>(sensorType);
        }

        /// <summary>
        /// Same structure as the SmartSensor family, but it uses the pump command set, pump
        /// translators and pump utilities. It does not register the calibrated-data, on-demand
        /// measurement or ReadSensorValuesSmartSensorJob registrations.
        /// </summary>
        private static void RegisterPumpSensorDependencies(ContainerBuilder builder)
        {
            var sensorType = SensorTypeKey.Pump;
            // PumpSensorCommands.Instance flows into the ReadConfig, WriteConfig and SelfTest jobs
            // of the shared base set.
            RegisterSmartSensorBaseDependencies(builder, sensorType, ConnectivitySDK.Sensors.SmartSensor.Pump.Commands.PumpSensorCommands.Instance);

            // Translators
            builder.RegisterType<EventTranslatorPumpSensor>().Keyed<IEventTranslator>(sensorType);
            builder.RegisterType<NameplateModelBuilderPumpSensor>()
                .Keyed<INameplateModelBuilder>(sensorType);
            builder.RegisterType<NameplateValidatorPumpSensor>()
                .Keyed<INameplateValidator>(sensorType);
            // Pump-specific utilities answer ISensorUtils lookups under the Pump key.
            builder.RegisterType<SmartSensorPumpUtils>().Keyed<ISensorUtils>(sensorType);
            // Jobs
            builder
                .RegisterType<LoadMeasurementsPumpSensorJob>()
                    .Keyed<Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(sensorType)
                    .SingleInstance();
            // As with SmartSensor, LoadMeasurementsPumpSensorJob above is a per-key singleton, and
            // the jobs from here on are per-resolve.
            builder
                .RegisterType<ReadNameplatePumpSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(sensorType);
            builder
                .RegisterType<WriteNameplatePumpSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob>(sensorType);
            builder
                .RegisterType<SetSynchronizationPumpSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.SetSynchronization.ISdkJob>(sensorType);
            // This uses a pump-specific ReadSensorValues class rather than the SmartSensor one.
            builder.RegisterType<ReadSensorValuesPumpJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadSensorValues.ISdkJob>(sensorType);
            // No commands parameter is given, so Autofac fills this job's constructor from the
            // container alone under the Pump key.
            builder.RegisterType<RetrieveRawDataSmartSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.RetrieveRawData.ISdkJob>(sensorType);
        }

        /// <summary>
        /// GenericMachine reuses the SmartSensor base with its own command set. It uses the general
        /// SmartSensorUtils instead of a motor or pump variant and has no SetSynchronization job.
        /// </summary>
        private static void RegisterGenericMachineDependencies(ContainerBuilder builder)
        {
            var key = SensorTypeKey.GenericMachine;
            RegisterSmartSensorBaseDependencies(builder, key, ConnectivitySDK.Sensors.SmartSensor.GenericMachine.Commands.GenericMachineCommands.Instance);

            // Translators
            builder.RegisterType<EventTranslatorGenericMachine>().Keyed<IEventTranslator>(key);
            builder.RegisterType<NameplateModelBuilderGenericMachine>()
                .Keyed<INameplateModelBuilder>(key);
            builder.RegisterType<NameplateValidatorGenericMachine>()
                .Keyed<INameplateValidator>(key);
            builder.RegisterType<SmartSensorUtils>().Keyed<ISensorUtils>(key);

            // Jobs
            builder
                .RegisterType<ReadNameplateGenericMachineSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(key);
            builder
                .RegisterType<WriteNameplateGenericMachineSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob>(key);
            // Registration order within a family does not matter, because each line targets a
            // different keyed service. This LoadMeasurements job is a singleton for the
            // GenericMachine key.
            builder
                .RegisterType<LoadMeasurementsGenericMachineSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(key)
                .SingleInstance();
            builder.RegisterType<ReadSensorValuesGenericMachineSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadSensorValues.ISdkJob>(key);
            // As for Pump, the shared RetrieveRawData class is registered here without a commands
            // parameter.
            builder.RegisterType<RetrieveRawDataSmartSensorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.RetrieveRawData.ISdkJob>(key);
        }

        /// <summary>
        /// Shared by the Edwin and Gearing keys, this registers commissioning, translator,
        /// validator, firmware and connection utilities, activation and the full Edwin job set.
        /// Only the nameplate model builder is left for the caller, which is the single difference
        /// between the two keys.
        /// </summary>
        private static void RegisterEdwinBaseDependencies(ContainerBuilder builder, SensorTypeKey key)
        {
            RegisterDefaultSensorCommissioning(builder, key);

            builder.RegisterType<EventTranslatorEdwin>().Keyed<IEventTranslator>(key);
            builder.RegisterType<NameplateValidatorEdwin>().Keyed<INameplateValidator>(key);
            builder.RegisterType<FirmwareUtilsEdwin>().Keyed<ISensorFirmwareUtils>(key);
            builder.RegisterType<EdwinUtils>().Keyed<ISensorUtils>(key);
            // Unlike the SmartSensor and CoMo activations, no key parameter is supplied. The
            // unkeyed As registration from the Gearing call is the last ISensorActivation in Load,
            // so it wins unkeyed resolves.
            builder.RegisterType<SensorActivationEdwin>().As<ISensorActivation>().Keyed<ISensorActivation>(key);
            builder.RegisterType<ConnectionImprovementConfigEdwin>()
                .Keyed<IConnectionImprovementConfig>(key);

            // Each call of this helper creates a new registration, so Edwin and Gearing each get
            // their own LoadMeasurementsEdwinJob singleton.
            builder.RegisterType<LoadMeasurementsEdwinJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(key).SingleInstance();
            builder.RegisterType<ReadNameplateEdwinJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(key);
            builder.RegisterType<WriteNameplateEdwinJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob>(key);
            builder.RegisterType<AuthenticateEdwinJob>().Keyed<Domain.Sensors.Contracts.Jobs.Authenticate.ISdkJob>(key);
            builder.RegisterType<WriteFirmwareEdwinJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteFirmware.ISdkJob>(key);
            builder.RegisterType<WriteTimeEdwinJob>().Keyed<Domain.Sensors.Contracts.Jobs.WriteTime.ISdkJob>(key);
            builder.RegisterType<ReadSelfTestEdwinJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.SelfTest.ISdkJob>(key);
            builder.RegisterType<WritePasswordEdwinJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WritePassword.ISdkJob>(key);
            builder.RegisterType<RetrieveRawDataEdwinJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.RetrieveRawData.ISdkJob>(key);
            builder.RegisterType<ReadFirmwareVersionEdwinJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.ISdkJob>(key);
            builder.RegisterType<ReadConfigEdwinJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadConfig.ISdkJob>(key);
            builder.RegisterType<WriteConfigEdwinJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteConfig.ISdkJob>(key);
            builder.RegisterType<ResetSensorDataEdwinJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ResetSensorData.ISdkJob>(key);

            builder.RegisterType<LoadOnDemandMeasurementEdwinJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.LoadOnDemandMeasurement.ISdkJob>(key);

            builder.RegisterType<ChangeOperatingModeEdwinJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ChangeOperatingMode.ISdkJob>(key);

            builder.RegisterType<ReadSensorValuesEdwinJob>().Keyed<Domain.Sensors.Contracts.Jobs.ReadSensorValues.ISdkJob>(key);

            builder.RegisterType<WriteCommissioningSettingsEdwinJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings.ISdkJob>(key);
        }

        /// <summary>
        /// Bearing registrations live under SensorTypeKey.Edwin, so bearing lookups use the Edwin
        /// key.
        /// </summary>
        private static void RegisterBearingDependencies(ContainerBuilder builder)
        {
            SensorTypeKey key = SensorTypeKey.Edwin;
            RegisterEdwinBaseDependencies(builder, key);

            // Translators
            builder.RegisterType<NameplateModelBuilderBearing>().Keyed<INameplateModelBuilder>(key);
        }

        /// <summary>
        /// Gearing gets the whole Edwin set under its own key and differs only in its nameplate
        /// model builder.
        /// </summary>
        private static void RegisterGearingDependencies(ContainerBuilder builder)
        {
            SensorTypeKey key = SensorTypeKey.Gearing;
            RegisterEdwinBaseDependencies(builder, key);

            // Translators
            builder.RegisterType<NameplateModelBuilderGearing>().Keyed<INameplateModelBuilder>(key);
        }

        /// <summary>
        /// Ambient gets default commissioning and two jobs only. It has no translator, nameplate
        /// builder, validator or utilities under its key.
        /// </summary>
        private static void RegisterAmbientDependencies(ContainerBuilder builder)
        {
            SensorTypeKey key = SensorTypeKey.Ambient;
            RegisterDefaultSensorCommissioning(builder, key);

            // Jobs
            builder.RegisterType<LoadMeasurementsAmbientJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(key).SingleInstance();
            builder.RegisterType<ReadSensorValuesAmbientJob>().Keyed<Domain.Sensors.Contracts.Jobs.ReadSensorValues.ISdkJob>(key);
        }

        /// <summary>
        /// EcmDrive has a translator and can read a nameplate but not write one. It has no
        /// nameplate builder or validator under its key.
        /// </summary>
        private static void RegisterEcmDriveDependencies(ContainerBuilder builder)
        {
            var key = SensorTypeKey.EcmDrive;
            RegisterDefaultSensorCommissioning(builder, key);

            // Translators
            builder.RegisterType<EventTranslatorEcmDrive>().Keyed<IEventTranslator>(key);

            // Jobs
            builder
                .RegisterType<LoadMeasurementsEcmDriveJob>()
                    .Keyed<Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(key)
                    .SingleInstance();
            builder.RegisterType<ReadNameplateEcmDriveJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(key);
            builder.RegisterType<AuthenticateEcmDriveJob>().Keyed<Domain.Sensors.Contracts.Jobs.Authenticate.ISdkJob>(key);
            builder.RegisterType<WriteTimeEcmDriveJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteTime.ISdkJob>(key);
            builder.RegisterType<ReadSensorValuesEcmDriveJob>().Keyed<Domain.Sensors.Contracts.Jobs.ReadSensorValues.ISdkJob>(key);
            builder.RegisterType<ReadFirmwareVersionEcmDriveJob>().Keyed<Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.ISdkJob>(key);
        }

        /// <summary>
        /// Shared by CoMoBaseMotor, CoMoLightMotor, CoMoBasePump, CoMoLightPump and CoMoOGWimon. It
        /// registers jobs first and utilities after, which is safe because registration order only
        /// matters for unkeyed services. Nameplate handling, measurement loading and
        /// ResetSensorData are left to the callers.
        /// </summary>
        private static void RegisterCoMoCommonDependencies(ContainerBuilder builder, SensorTypeKey key)
        {
            // Job
            builder.RegisterType<ReadConfigCoMoJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadConfig.ISdkJob>(key);
            builder.RegisterType<WriteConfigCoMoJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteConfig.ISdkJob>(key);
            builder.RegisterType<ReadFirmwareVersionCoMoJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.ISdkJob>(key);
            builder.RegisterType<ChangeAssetTypeCoMoJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ChangeAssetType.ISdkJob>(key);
            builder.RegisterType<ChangeOperatingModeCoMoJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ChangeOperatingMode.ISdkJob>(key);
            builder.RegisterType<WriteTimeCoMoJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteTime.ISdkJob>(key);
            builder.RegisterType<AuthenticateCoMoJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.Authenticate.ISdkJob>(key);
            builder.RegisterType<SelfTestCoMoJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.SelfTest.ISdkJob>(key);
            builder.RegisterType<ActivateBootloadeModeCoMoJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ActivateBootloaderMode.ISdkJob>(key);
            builder.RegisterType<WritePasswordCoMoJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WritePassword.ISdkJob>(key);
            builder.RegisterType<RetrieveRawDataCoMoJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.RetrieveRawData.ISdkJob>(key);
            builder.RegisterType<WriteCommissioningSettingsCoMoJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings.ISdkJob>(key);

            // Each CoMo key gets its own default-commissioning registration, and each also adds an
            // unkeyed entry that later families override.
            RegisterDefaultSensorCommissioning(builder, key);
            builder.RegisterType<FirmwareUtilsCoMo>().Keyed<ISensorFirmwareUtils>(key);
            builder.RegisterType<EventTranslatorCoMo>().Keyed<IEventTranslator>(key);
            // The key is passed so one activation class can act for any of the CoMo variants.
            builder.RegisterType<SensorActivationCoMo>().WithParameter(new TypedParameter(
                typeof(SensorTypeKey), key)).As<ISensorActivation>()
                .Keyed<ISensorActivation>(key);
            // CoMoUtils receives only key.SensorType, not the whole key, matched to a constructor
            // parameter of type SensorType.
            builder.RegisterType<CoMoUtils>().WithParameters(new[]
            {
                new TypedParameter(typeof(SensorType), key.SensorType)
            }).Keyed<ISensorUtils>(key);
        }

        /// <summary>
        /// The same motor registrations are made twice, once per key. Every class is therefore
        /// reachable under both keys, and the LoadMeasurements singleton is a separate object for
        /// Base and Light.
        /// </summary>
        private static void RegisterCoMoMotorDependencies(ContainerBuilder builder)
        {
            RegisterCoMoMotorDependencies(builder, SensorTypeKey.CoMoBaseMotor);
            RegisterCoMoMotorDependencies(builder, SensorTypeKey.CoMoLightMotor);
        }

        /// <summary>
        /// The nameplate builder receives the whole key while the validator receives only its
        /// SensorType, so the two constructors expect different parameter types.
        /// </summary>
        private static void RegisterCoMoMotorDependencies(ContainerBuilder builder, SensorTypeKey key)
        {
            RegisterCoMoCommonDependencies(builder, key);

            builder.RegisterType<NameplateModelBuilderCoMoMotor>().WithParameter(new TypedParameter(
                typeof(SensorTypeKey), key)).Keyed<INameplateModelBuilder>(key);
            builder.RegisterType<NameplateValidatorCoMoMotor>().WithParameter(new TypedParameter(
                typeof(SensorType), key.SensorType)).Keyed<INameplateValidator>(key);

            // Job
            builder.RegisterType<LoadMeasurementsCoMoMotorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(key).SingleInstance();
            builder.RegisterType<ReadNameplateCoMoMotorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(key);
            builder.RegisterType<WriteNameplateCoMoMotorJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob>(key);
            // ResetSensorData is registered per family rather than in the common helper, so motor
            // and pump keys have it and CoMoOGWimon does not.
            builder.RegisterType<ResetSensorDataCoMoJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ResetSensorData.ISdkJob>(key);
            builder.RegisterType<ReadSensorValuesCoMoJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadSensorValues.ISdkJob>(key);
        }

        /// <summary>
        /// As with motors, Base and Light pump keys get identical but separate registrations,
        /// including separate LoadMeasurements singletons.
        /// </summary>
        private static void RegisterCoMoPumpDependencies(ContainerBuilder builder)
        {
            RegisterCoMoPumpDependencies(builder, SensorTypeKey.CoMoBasePump);
            RegisterCoMoPumpDependencies(builder, SensorTypeKey.CoMoLightPump);
        }

        /// <summary>
        /// Unlike the motor variant, NameplateValidatorCoMoPump gets no SensorType parameter and is
        /// built from the container alone.
        /// </summary>
        private static void RegisterCoMoPumpDependencies(ContainerBuilder builder, SensorTypeKey key)
        {
            RegisterCoMoCommonDependencies(builder, key);

            builder.RegisterType<NameplateModelBuilderCoMoPump>().WithParameter(new TypedParameter(
                typeof(SensorTypeKey), key)).Keyed<INameplateModelBuilder>(key);
            builder.RegisterType<NameplateValidatorCoMoPump>().Keyed<INameplateValidator>(key);

            // Job
            builder.RegisterType<LoadMeasurementsCoMoPumpJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(key).SingleInstance();
            builder.RegisterType<ReadNameplateCoMoPumpJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(key);
            builder.RegisterType<WriteNameplateCoMoPumpJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob>(key);
            builder.RegisterType<ResetSensorDataCoMoJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ResetSensorData.ISdkJob>(key);
            builder.RegisterType<ReadSensorValuesCoMoJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadSensorValues.ISdkJob>(key);
        }

        /// <summary>
        /// CoMoOGWimon adds WirelessHart settings jobs to the common CoMo set. It registers no
        /// LoadMeasurements, ResetSensorData, nameplate builder or validator.
        /// </summary>
        private static void RegisterCoMoOGDependencies(ContainerBuilder builder)
        {
            SensorTypeKey key = SensorTypeKey.CoMoOGWimon;
            RegisterCoMoCommonDependencies(builder, key);

            // Job
            builder.RegisterType<ReadWHSettingsCoMoOGJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadWirelessHartSettings.ISdkJob>(key);
            builder.RegisterType<WriteWHSettingsCoMoOGJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteWirelessHartSettings.ISdkJob>(key);
            builder.RegisterType<ReadNameplateCoMoOGJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(key);
            builder.RegisterType<WriteNameplateCoMoOGJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob>(key);
            builder.RegisterType<ReadSensorValuesCoMoOGJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadSensorValues.ISdkJob>(key);
        }

        /// <summary>
        /// MachSenseR uses its own commissioning class instead of the default and has no firmware
        /// utilities, translator, activation or measurement loading here.
        /// </summary>
        private static void RegisterMachSenseRDependencies(ContainerBuilder builder)
        {
            SensorTypeKey key = SensorTypeKey.MachSenseR;
            // Utils
            builder.RegisterType<SensorCommissioningMsr>().As<ISensorCommissioning>().Keyed<ISensorCommissioning>(key);

            // Translators
            builder.RegisterType<NameplateModelBuilderMsr>().Keyed<INameplateModelBuilder>(key);
            builder.RegisterType<NameplateValidatorMsr>().Keyed<INameplateValidator>(key);

            // Jobs
            builder.RegisterType<AuthenticateMsrJob>().Keyed<Domain.Sensors.Contracts.Jobs.Authenticate.ISdkJob>(key);
            // SetNetworkConfiguration is registered only for MachSenseR in this module.
            builder.RegisterType<SetNetworkConfigurationMsrJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.SetNetworkConfiguration.ISdkJob>(key);
            builder.RegisterType<ReadNameplateMsrJob>().Keyed<Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(key);
            builder.RegisterType<WriteNameplateMsrJob>().Keyed<Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob>(key);
            builder.RegisterType<ReadFirmwareVersionMsrJob>().Keyed<Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.ISdkJob>(key);
            builder.RegisterType<ReadSensorValuesMsrJob>().Keyed<Domain.Sensors.Contracts.Jobs.ReadSensorValues.ISdkJob>(key);
        }

        /// <summary>
        /// HandHeld gets no commissioning or utilities, only four jobs. AdvancedMeasurement and
        /// Disconnect are registered for no other key.
        /// </summary>
        private static void RegisterHandHeldDependencies(ContainerBuilder builder)
        {
            var sensorType = SensorTypeKey.HandHeld;

            builder.RegisterType<WriteNameplateHandHeldJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob>(sensorType);
            builder.RegisterType<ReadNameplateHandHeldJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(sensorType);
            builder
                .RegisterType<AdvancedMeasurementHandHeldJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.AdvancedMeasurement.ISdkJob>(sensorType);
            builder
                .RegisterType<DisconnectHandHeldJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.Disconnect.ISdkJob>(sensorType);
        }

        /// <summary>
        /// SmartHMI gets default commissioning, a singleton LoadMeasurements job and
        /// ReadSensorValues, and nothing else.
        /// </summary>
        private static void RegisterSmartHMIDependencies(ContainerBuilder builder)
        {
            var sensorType = SensorTypeKey.SmartHMI;
            RegisterDefaultSensorCommissioning(builder, sensorType);
            builder
                .RegisterType<LoadMeasurementsSmartHMIJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(sensorType)
                    .SingleInstance();

            builder.RegisterType<ReadSensorValuesSmartHMIJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadSensorValues.ISdkJob>(sensorType);
        }

        /// <summary>
        /// Shared by SALTStar and SALTUltra, this covers nameplate, firmware-version, sensor-value,
        /// self-test and purge jobs plus commissioning. Measurement loading is left to each caller.
        /// </summary>
        private static void RegisterSALTBaseDependencies(ContainerBuilder builder, SensorTypeKey key)
        {
            builder.RegisterType<WriteNameplateSaltJob>().Keyed<Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob>(key);
            builder.RegisterType<ReadNameplateSaltJob>().Keyed<Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(key);
            builder.RegisterType<ReadFirmwareVersionSaltJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.ISdkJob>(key);
            builder.RegisterType<ReadSensorValuesSaltJob>().Keyed<Domain.Sensors.Contracts.Jobs.ReadSensorValues.ISdkJob>(key);
            builder.RegisterType<ReadSelfTestSaltJob>().Keyed<Domain.Sensors.Contracts.Jobs.SelfTest.ISdkJob>(key);
            builder.RegisterType<PurgeSaltJob>().Keyed<Domain.Sensors.Contracts.Jobs.Purge.ISdkJob>(key);

            RegisterDefaultSensorCommissioning(builder, key);
            // The builder receives the key, while NameplateValidatorSalt below is built from the
            // container alone.
            builder.RegisterType<NameplateModelBuilderSalt>().WithParameter(new TypedParameter(
                typeof(SensorTypeKey), key)).Keyed<INameplateModelBuilder>(
                key);
            builder.RegisterType<NameplateValidatorSalt>().Keyed<INameplateValidator>(key);
        }

        /// <summary>
        /// Star differs from Ultra by having a WriteTime job and its own measurement job.
        /// </summary>
        private static void RegisterSaltStarDependencies(ContainerBuilder builder)
        {
            SensorTypeKey key = SensorTypeKey.SALTStar;
            RegisterSALTBaseDependencies(builder, key);

            builder.RegisterType<LoadMeasurementsSaltStarJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(key).SingleInstance();
            builder.RegisterType<WriteTimeSaltStarJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.WriteTime.ISdkJob>(key);
        }

        /// <summary>
        /// This is the last family in Load. Its commissioning registration is therefore the final
        /// unkeyed ISensorCommissioning and wins unkeyed resolves.
        /// </summary>
        private static void RegisterSaltUltraDependencies(ContainerBuilder builder)
        {
            SensorTypeKey key = SensorTypeKey.SALTUltra;
            RegisterSALTBaseDependencies(builder, key);

            builder.RegisterType<LoadMeasurementsSaltUltraJob>()
                .Keyed<Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(key)
                .SingleInstance();
        }

        /// <summary>
        /// Each call adds a new registration of the same class, with the key supplied as its
        /// SensorTypeKey constructor argument. A keyed lookup for Pump, for example, yields an
        /// instance built with Pump. The unkeyed As registration makes
        /// IEnumerable&lt;ISensorCommissioning&gt; return one instance per call plus the MachSenseR
        /// one.
        /// </summary>
        private static void RegisterDefaultSensorCommissioning(ContainerBuilder builder, SensorTypeKey key)
        {
            builder.RegisterType<SensorCommissioningDefault>().WithParameter(new TypedParameter(
                  typeof(SensorTypeKey), key)).As<ISensorCommissioning>()
                .Keyed<ISensorCommissioning>(key);
        }
    }
}
