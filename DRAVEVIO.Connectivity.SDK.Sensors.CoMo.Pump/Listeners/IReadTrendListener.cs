using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    /// <summary>
    /// Interface to catch the response of a <see cref="Commands.CoMoPumpCommands.ReadTrend"/> command.
    /// </summary>
    public interface IReadTrendListener : ICoMoPumpProcessorListener
    {
        /// <summary>
        /// Indicates that a request to read recent trends has been sent to the sensor and a first valid response has been collected.
        /// </summary>
        void OnTrendStart(int expectedCount);

        /// <summary>
        /// Indicates that one Trend has been collected from the sensor.
        /// </summary>
        /// <param name="current">Current number of trend received.</param>
        /// <param name="total">Total number of trends expected to receive.</param>
        void OnTrendProgress(int current, int total);

        /// <summary>
        /// Indicates that all trends to be collected from the sensor have been collected.
        /// </summary>
        /// <param name="trends">Entire list of trends to be collected from the sensor.</param>
        void OnTrendEnd(IEnumerable<CoMoPumpTrendData> trends);
    }
}
