using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Commands
{
    /// <summary>
    /// Defines the Star SALT commands.
    /// </summary>
    public class SALTStarCommands : SALTCommands
    {
        /// <summary>
        /// Gets the singleton instance of this class.
        /// </summary>
        public static readonly SALTStarCommands Instance = new SALTStarCommands();

        /// <summary>
        /// SALT Write Time.
        /// </summary>
        public SALTStarCommand<IWriteTimeListener, object, bool> WriteTime => New(typeof(WriteTimeProcessor));

        /// <summary>
        /// Private so Instance stays the only object; WriteTime is expression-bodied, so New runs
        /// again on every read.
        /// </summary>
        private SALTStarCommands() { }
    }
}
