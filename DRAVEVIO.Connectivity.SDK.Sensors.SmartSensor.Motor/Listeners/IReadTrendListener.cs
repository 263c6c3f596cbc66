using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners
{
    /// <summary>
    /// This interface is used to receive the response of ReadTrend.
    /// </summary>
    public interface IReadTrendListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// This method is triggered when ReadTrend starts.
        /// </summary>
        /// <param name="expectedCount">the item count of expected SmartSensorTrend</param>
        void OnTrendStart(int expectedCount);

        /// <summary>
        /// This method is triggered here, if ReadTrend procedure is making progress.
        /// </summary>
        /// <param name="trend">the expected SmartSensorTrend</param>
        /// <param name="current">the current number of SmartSensorTrend</param>
        /// <param name="total">the total number of SmartSensorTrend</param>
        void OnTrendProgress(SmartSensorTrend trend, int current, int total);

        /// <summary>
        /// This method is triggered when ReadTrend ends.
        /// </summary>
        /// <param name="trends">the new sequence of SmartSensorTrend</param>
        void OnTrendEnd(IEnumerable<SmartSensorTrend> trends);
    }
}
