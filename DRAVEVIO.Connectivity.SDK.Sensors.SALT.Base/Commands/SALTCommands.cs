/*
 * Publishes the catalogue of SALT device commands through one shared instance. Each property uses
 * the inherited New factory to pair a listener interface, a processor type and the input and
 * output types. A caller picks a command such as ReadNameplate and gets a SALTCommand whose
 * listener matches its result callbacks. The properties are expression-bodied, so the factory runs
 * again on every access instead of caching a command.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Commands
{
    public class SALTCommands : CommandsBase
    {
        /// <summary>
        /// Shared instance; the protected constructor stops outside code from creating more but
        /// still lets subclasses derive.
        /// </summary>
        public static readonly SALTCommands Instance = new SALTCommands();

        protected SALTCommands()
        {
        }

        public SALTCommand<IAuthenticateListener, string, bool> Authenticate =>
            New<IAuthenticateListener, AuthenticateProcessor, string, bool>();

        public SALTCommand<IAuthenticateResetListener, string, bool> AuthenticateReset =>
            New<IAuthenticateResetListener, AuthenticateResetProcessor, string, bool>();

        public SALTCommand<IWriteNameplateListener, SALTNameplate, bool> WriteNameplate =>
            New<IWriteNameplateListener, WriteNameplateProcessor, SALTNameplate, bool>();

        public SALTCommand<IReadNameplateListener, object, SALTNameplate> ReadNameplate =>
            New<IReadNameplateListener, ReadNameplateProcessor, object, SALTNameplate>();

        public SALTCommand<IReadMeasurementsListener, SALTMeasurementsRequest, SALTMeasurementsResponse>
            ReadMeasurements =>
            New<IReadMeasurementsListener, ReadMeasurementsProcessor, SALTMeasurementsRequest,
                SALTMeasurementsResponse>();

        /// <summary>
        /// Unlike its neighbours, ReadTrend goes through the non-generic New overload, passing the
        /// processor as a runtime Type together with a false flag.
        /// </summary>
        public SALTCommand<IReadTrendCurrentListener, object, SALTTrend>
            ReadTrend =>
            New(typeof(ReadTrendCurrentProcessor), false);

        public SALTCommand<IReadFirmwareListener, object, string>
            ReadFirmware =>
            New<IReadFirmwareListener, ReadFirmwareProcessor, object,
                string>();

        public SALTCommand<IReadSelfTestListener, object, SALTSelfTest> ReadSelfTest =>
            New<IReadSelfTestListener, ReadSelfTestProcessor, object, SALTSelfTest>();

        public SALTCommand<ITurnOnOffListener, bool, bool> TurnOnOff => 
            New<ITurnOnOffListener, TurnOnOffProcessor, bool, bool>();

        public SALTCommand<IPurgeListener, object, bool> StartPurge =>
            New<IPurgeListener, PurgeProcessor, object, bool>();

        public SALTCommand<IWriteCartridgeInfoListener, SALTCartridgeInfo, bool> WriteCartridgeInfo => New<IWriteCartridgeInfoListener, WriteCartridgeInfoProcessor, SALTCartridgeInfo, bool>();

        /// <summary>
        /// Declares that every command in this catalogue needs an established connection to the
        /// device before it runs.
        /// </summary>
        protected override bool IsConnectionRequired()
        {
            return true;
        }
    }
}
