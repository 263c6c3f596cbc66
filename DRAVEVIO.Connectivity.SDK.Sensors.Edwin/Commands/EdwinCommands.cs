/*
 * Catalogue of the Edwin sensor's commands, reached through a single shared instance. Each
 * property names an input type, an output type, a listener interface and a processor class, and
 * calls the base class's New on every read to get the matching command. The listener fixes which
 * callbacks a caller must implement for that command. IsConnectionRequired feeds the base class
 * the Edwin setting for whether commands need an open connection.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Platform;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors;


namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Commands
{
    public class EdwinCommands : CommandsBase
    {
        /// <summary>
        /// Single shared catalogue; the private constructor below stops callers from creating
        /// others.
        /// </summary>
        public static readonly EdwinCommands Instance = new EdwinCommands();

        private EdwinCommands()
        { }

        public EdwinCommand<IAuthenticateListener, ushort, bool> Authenticate
        {
            get { return New<ushort, bool, IAuthenticateListener, AuthenticateProcessor>(); }
        }

        public EdwinCommand<IAuthenticateResetListener, EdwinChangePassKey, bool> AuthenticateReset
        {
            get { return New<EdwinChangePassKey, bool, IAuthenticateResetListener, AuthenticateResetProcessor>(); }
        }

        public EdwinCommand<IReadFirmwareRevisionListener, object, string> ReadFirmwareRevision
        {
            get { return New<object, string, IReadFirmwareRevisionListener, ReadFirmwareRevisionProcessor>(); }
        }
        public EdwinCommand<IReadHardwareRevisionListener, object, string> ReadHardwareRevision
        {
            get { return New<object, string, IReadHardwareRevisionListener, ReadHardwareRevisionProcessor>(); }
        }
        public EdwinCommand<IReadManufacturerNameListener, object, string> ReadManufacturerName
        {
            get { return New<object, string, IReadManufacturerNameListener, ReadManufacturerNameProcessor>(); }
        }

        public EdwinCommand<IReadMeasurementsListener, EdwinMeasurementRequest, EdwinMeasurementResponse> ReadMeasurements
        {
            get { return New<EdwinMeasurementRequest, EdwinMeasurementResponse, IReadMeasurementsListener, ReadMeasurementsProcessor>(); }
        }

        public EdwinCommand<IReadNameplateListener, object, EdwinNameplate> ReadNameplate
        {
            get { return New<object, EdwinNameplate, IReadNameplateListener, ReadNameplateProcessor>(); }
        }


        public EdwinCommand<IReadRawDataListener, object, byte[]> ReadRawData
        {
            get { return New<object, byte[], IReadRawDataListener, ReadRawDataProcessor>(); }
        }

        public EdwinCommand<IReadSelfTestListener, string, EdwinSelfTestData> ReadSelfTest
        {
            get { return New<string, EdwinSelfTestData, IReadSelfTestListener, ReadSelfTestProcessor>(); }
        }

        public EdwinCommand<IReadSettingsListener, object, EdwinSettings> ReadSettings
        {
            get { return New<object, EdwinSettings, IReadSettingsListener, ReadSettingsProcessor>(); }
        }

        public EdwinCommand<IReadTrendCurrentListener, EdwinTrendCurrentRequest, EdwinTrend> ReadTrendCurrent
        {
            // Unlike its neighbours, this getter passes the processor type and a false flag to a
            // non-generic New overload and converts the result with an explicit cast. The
            // processor is therefore not tied to the listener, input and output types through type
            // arguments, so a change to any of these must be matched here by hand.
            get { return (EdwinCommand<IReadTrendCurrentListener, EdwinTrendCurrentRequest, EdwinTrend>)New(typeof(ReadTrendCurrentProcessor), false); }
        }

        public EdwinCommand<IReadTrendOnDemandListener, EdwinTrendCurrentRequest, EdwinTrend> ReadTrendOnDemand
        {
            // Reuses EdwinTrendCurrentRequest as its input, the same request type that
            // ReadTrendCurrent takes.
            get { return New<EdwinTrendCurrentRequest, EdwinTrend, IReadTrendOnDemandListener, ReadTrendOnDemandProcessor>(); }
        }

        public EdwinCommand<IWriteFirmwareListener, EdwinFirmware, bool> WriteFirmware
        {
            get { return New<EdwinFirmware, bool, IWriteFirmwareListener, WriteFirmwareProcessor>(); }
        }

        public EdwinCommand<IWriteNameplateListener, EdwinNameplate, bool> WriteNameplate
        {
            get { return New<EdwinNameplate, bool, IWriteNameplateListener, WriteNameplateProcessor>(); }
        }
        public EdwinCommand<IWriteSettingsListener, EdwinSettings, bool> WriteSettings
        {
            get { return New<EdwinSettings, bool, IWriteSettingsListener, WriteSettingsProcessor>(); }
        }

        public EdwinCommand<IWriteTimeListener, long, bool> WriteTime
        {
            get { return New<long, bool, IWriteTimeListener, WriteTimeProcessor>(); }
        }


        /// <summary>
        /// Hook for CommandsBase that returns EdwinConfig's compile-time constant, which is true,
        /// so changing that constant affects every command in this catalogue at once.
        /// </summary>
        protected override bool IsConnectionRequired()
        {
            return EdwinConfig.IsConnectionRequired;
        }
    }
}
