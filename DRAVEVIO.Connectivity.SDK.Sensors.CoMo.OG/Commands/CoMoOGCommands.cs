using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Commands
{
    /// <summary>
    /// Represents the entrance point to OG commands available to the SDK.
    /// </summary>
    public class CoMoOGCommands : CoMoCommands
    {
        /// <summary>
        /// Provides the command to read the wireless hart settings.
        /// </summary>
        /// <value>The read wireless hart settings command.</value>
        public CoMoOGCommand<IReadWHSettingsListener, object, CoMoOGWirelessHartSettings> ReadWirelessHartSettings =>
            this.New<IReadWHSettingsListener, object, CoMoOGWirelessHartSettings>(typeof(ReadWHSettingsProcessor));

        /// <summary>
        /// Provides the command to write the wireless hart settings.
        /// </summary>
        /// <value>The write wireless hart settings command.</value>
        public CoMoOGCommand<IWriteWHSettingsListener, CoMoOGWirelessHartSettings, bool> WriteWirelessHartSettings =>
            this.New<IWriteWHSettingsListener, CoMoOGWirelessHartSettings, bool>(typeof(WriteWHSettingsProcessor));

        /// <summary>
        /// Provides the command to read monthly outage schedule.
        /// </summary>
        /// <value>The command to read monthly outage schedule.</value>
        public CoMoOGCommand<IReadMOScheduleListener, byte, CoMoOGMOSchedule> ReadMOSchedule =>
            this.New<IReadMOScheduleListener, byte, CoMoOGMOSchedule>(typeof(ReadMOScheduleProcessor));

        /// <summary>
        /// Provides the command to write monthly outage schedule.
        /// </summary>
        /// <value>The command to write monthly outage schedule.</value>
        public CoMoOGCommand<IWriteMOScheduleListener, CoMoOGMOSchedule, bool> WriteMOSchedule =>
            this.New<IWriteMOScheduleListener, CoMoOGMOSchedule, bool>(typeof(WriteMOScheduleProcessor));

        /// <summary>
        /// Holds the only instance of this class
        /// </summary>
        public static readonly CoMoOGCommands Instance = new CoMoOGCommands();

        /// <summary>
        /// Private so that Instance stays the only object of this class; get commands through
        /// CoMoOGCommands.Instance. Each command property above is expression-bodied, so every read
        /// calls New again with its processor type rather than returning a stored value. Keep the
        /// returned command in a variable if the same object is needed across several calls.
        /// </summary>
        private CoMoOGCommands()
        {
        }
    }
}
