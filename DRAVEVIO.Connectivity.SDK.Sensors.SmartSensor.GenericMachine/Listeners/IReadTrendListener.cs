using DRAVEVIO.Connectivity.SDK.Core.Attributes;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Command.Models;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Entities;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Listeners
{
    /// <summary>
    /// Read trend command listener.
    /// </summary>
    /// <seealso cref="IDeviceCommandListener{CommandError}" />
    public interface IReadTrendListener : IGenericMachineProcessorListener
    {
        /// <summary>
        /// Called when the trend total count is determined.
        /// </summary>
        /// <param name="expectedCount">The expected total to read. This number is not used.</param>
        void OnTrendStart(int expectedCount);

        /// <summary>
        /// Called when a trend is read.
        /// </summary>
        /// <param name="trend">The current trend being read.</param>
        /// <param name="current">The current trend number being read.</param>
        /// <param name="total">The total number of trends that will be read.</param>
        void OnTrendProgress(GenericMachineTrend trend, int current, int total);

        /// <summary>
        /// Called when the read command is complete.
        /// </summary>
        /// <param name="trends">All the trend.</param>
        void OnTrendEnd(IEnumerable<GenericMachineTrend> trends);
    }
}
