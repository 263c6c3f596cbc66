namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners
{
    using Core.Command;
    using Models;
    using System.Collections.Generic;
    using Sensors.SmartSensor.Base.Models;

    /// <summary>
    /// Defines an interface for a listener that listens for the read operation for trends from a pump sensor
    /// </summary>
    /// <seealso cref="IPumpSensorProcessorListener"/>
    /// <seealso cref="IDeviceCommandListener{TError}" />
    public interface IReadTrendListener : IPumpSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// Called when trend reading has started
        /// </summary>
        /// <param name="expectedCount">The expecting number of trends to be read.</param>
        void OnTrendStart(int expectedCount);

        /// <summary>
        /// Called for each trend that has been read.
        /// </summary>
        /// <param name="trend">The trend.</param>
        /// <param name="current">The current trend index.</param>
        /// <param name="total">The total number of trends to be read.</param>
        void OnTrendProgress(PumpSensorTrend trend, int current, int total);

        /// <summary>
        /// Called when trend reading ended
        /// </summary>
        /// <param name="trends">The trends.</param>
        void OnTrendEnd(IEnumerable<PumpSensorTrend> trends);
    }
}
