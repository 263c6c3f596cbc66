using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Commands
{
    /// <summary>
    /// This class defines all the commands supported by the Ambient Sensor Device.
    /// </summary>
    public class AmbientSensorCommands : CommandsBase
    {
        /// <summary>
        /// Command to read data from ambient sensor device.
        /// </summary>
        /// <value><see cref="AmbientSensorCommand{TListener, TInput, TOutput}"/></value>
        public AmbientSensorCommand<IReadMeasurementsListener, AmbientMeasurementsRequest, AmbientMeasurementsResponse> ReadMeasurements => New<IReadMeasurementsListener, AmbientMeasurementsRequest, AmbientMeasurementsResponse, ReadMeasurementsProcessor>();

        /// <summary>
        /// Gets a value indicating whether connection is required.
        /// </summary>
        protected override bool IsConnectionRequired()
        {
            // Tells CommandsBase that ambient sensor commands do not ask for an established
            // connection first.
            return false;
        }

        /// <summary>
        /// Private so that Instance stays the only AmbientSensorCommands object. ReadMeasurements
        /// is built from it through New on every access.
        /// </summary>
        private AmbientSensorCommands()
        {
        }

        /// <summary>
        /// Singleton instance of <see cref="AmbientSensorCommands"/> class
        /// </summary>
        public static readonly AmbientSensorCommands Instance = new AmbientSensorCommands();
    }
}
