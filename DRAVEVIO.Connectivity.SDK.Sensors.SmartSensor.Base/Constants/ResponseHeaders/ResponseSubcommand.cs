using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Lvdau;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Maintenance;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Otau;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.ResponseHeaders
{
    /// <summary>
    /// Subcommands of the responses by which the sensor refuses a command.
    /// </summary>
    internal class ResponseSubcommand
    {
        /// <summary>
        /// Each constant copies the refusal subcommand of one command group, so the byte only means
        /// a refusal together with the group it came from.
        /// </summary>
        internal const byte InvalidCommand = SubcommandLvdau.Error;
        internal const byte MaintenanceInvalidCommand = SubcommandMaintenance.Nack;
        internal const byte OtauInvalidCommand = SubcommandOtau.Nack;
    }
}
