using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Commands
{
    /// <summary>
    /// Represents a list of commands that be sent to EcmDrive devices.
    /// </summary>
    public class EcmDriveCommands : CommandsBase
    {
        /// <inheritdoc/>
        protected override bool IsConnectionRequired()
        {
            // Every command in this list requires a connected device before it can run.
            return true;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="EcmDriveCommands"/> class from being created.
        /// </summary>
        private EcmDriveCommands()
        {
        }

        /// <summary>
        /// Gets reference to singleton instance of <see cref="EcmDriveCommands"/>.
        /// </summary>
        public static readonly EcmDriveCommands Instance = new EcmDriveCommands();

        /// <summary>
        /// Gets the command to execute <see cref="ReadMeasurements"/>.
        /// </summary>
        public EcmDriveDeviceCommand<IReadMeasurementsListener, uint, EcmDriveMeasurementsResponse> ReadMeasurements
        {
            get
            {
                // Each read of this property calls New again, so callers get a fresh command and
                // should not rely on getting the same instance across reads.
                return New<ReadMeasurementsProcessor>();
            }
        }

        /// <summary>
        /// Gets the command to execute <see cref="ReadNameplate"/>.
        /// </summary>
        public EcmDriveDeviceCommand<IReadNameplateListener, object, EcmDriveNameplate> ReadNameplate
        {
            get
            {
                // Takes no typed input, so the input type is object.
                return New<ReadNameplateProcessor>();
            }
        }

        /// <summary>
        /// Gets the command to execute <see cref="WriteTime"/>.
        /// </summary>
        public EcmDriveDeviceCommand<IWriteTimeListener, TimeWriteRequest, bool> WriteTime
        {
            get
            {
                // Takes a TimeWriteRequest, which holds the timestamp and measurement period to
                // write.
                return New<WriteTimeProcessor>();
            }
        }
    }
}
