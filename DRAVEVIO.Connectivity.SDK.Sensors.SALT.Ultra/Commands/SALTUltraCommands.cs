using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Commands;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Ultra.Commands
{
    /// <summary>
    /// This class represents the commands associated with the SALT Ultra device type.
    /// </summary>
    public class SALTUltraCommands : SALTCommands
    {
        /// <summary>
        /// Singleton instance of the SALT Ultra commands.
        /// </summary>
        public static readonly SALTUltraCommands Instance = new SALTUltraCommands();

        /// <summary>
        /// Singleton constructor.
        /// </summary>
        private SALTUltraCommands() { }

    }
}
