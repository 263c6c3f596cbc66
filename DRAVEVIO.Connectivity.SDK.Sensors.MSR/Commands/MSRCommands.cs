namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Commands
{
    using Configurations;
    using Core.Command;
    using Listeners;
    using Models.Requests;
    using Models.Responses;
    using Processors;

    /// <summary>
    /// Command typed by its listener, input and output for the MSR device. The implicit conversion
    /// from CommandMetadata lets the properties of MSRCommands return the result of New directly.
    /// </summary>
    public class MSRCommand<TListener, TInput, TOutput> : DeviceCommandBase<MSRDeviceType, TListener, TInput, TOutput>
        where TListener : IMSRProcessorListener
    {
        internal MSRCommand(CommandMetadata commandMetadata) : base(commandMetadata)
        {
        }

        public static implicit operator MSRCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            return new MSRCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }

    /// <summary>
    /// Singleton holding every MSR command. Each property is expression-bodied, so every read calls
    /// New again.
    /// </summary>
    public class MSRCommands : CommandsBase
    {
        public static readonly MSRCommands Instance = new MSRCommands();

        /// <summary>
        /// The generic arguments must match the processor's own: AuthenticateProcessor is
        /// MSRProcessor&lt;object, bool, IAuthenticateListener&gt;, so this command is typed
        /// &lt;IAuthenticateListener, object, bool&gt;.
        /// </summary>
        public MSRCommand<IAuthenticateListener, object, bool> Authenticate => New(typeof(AuthenticateProcessor));

        public MSRCommand<IDeviceInfoListener, object, MSRDeviceInfoResponse> GetDeviceInfo => New(typeof(GetDeviceInfoProcessor));

        public MSRCommand<IReadFirmwareVersionListener, object, string> ReadFirmware => New(typeof(ReadFirmwareProcessor));

        public MSRCommand<IAddAssetListener, MSRAssetRequest, MSRAssetResponse> AddNewAsset => New(typeof(AddAssetProcessor));

        /// <summary>
        /// The output is MSRNameplateRequest, the same type WriteNameplate takes, so a nameplate
        /// that is read can be edited and written back.
        /// </summary>
        public MSRCommand<IReadNameplateListener, object, MSRNameplateRequest> ReadNameplate => New(typeof(ReadNameplateProcessor));

        public MSRCommand<IWriteNameplateListener, MSRNameplateRequest, bool> WriteNameplate => New(typeof(WriteNameplateProcessor));

        public MSRCommand<ISetPlatformEnvironmnetListener, MSRPlatformEnvironmentRequest, bool> SetPlatformEnvironment => New(typeof(SetPlatformEnvironmentProcessor));

        public MSRCommand<ISetNetworkConfigurationListener, MSRNetworkConfigurationRequest, bool> SetNetworkConfiguration => New(typeof(SetNetworkConfigurationProcessor));

        public MSRCommand<IReadMeasurementIntervalListener, object, MSRMeasurementIntervalResponse> ReadMeasurementInterval => New(typeof(ReadMeasurementIntervalProcessor));

        public MSRCommand<ITriggerMeasurementListener, object, bool> TriggerMeasurement => New(typeof(TriggerMeasurementProcessor));

        /// <summary>
        /// Comes from MSRConfig so the commands and the device config cannot disagree.
        /// </summary>
        protected override bool IsConnectionRequired()
        {
            return MSRConfig.IsConnectionRequired;
        }

        private MSRCommands()
        {
        }
    }
}
