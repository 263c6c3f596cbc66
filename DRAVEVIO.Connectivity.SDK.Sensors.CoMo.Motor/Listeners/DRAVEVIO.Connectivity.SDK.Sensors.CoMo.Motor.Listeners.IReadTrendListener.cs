using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    /// <summary>Callback interface which should be used if the consuming app uses ReadTrend command.</summary>
    /// <seealso cref="ICoMoMotorProcessorListener" />
    public interface IReadTrendListener : ICoMoMotorProcessorListener
    {
        /// <summary>Triggered when the trend reading procedure is started.</summary>
        /// <param name="expectedCount">The expected item count.</param>
        void OnTrendStart(int expectedCount);

        /// <summary>Triggered when a trend is preliminarily processed.</summary>
        /// <param name="current">The current number of processed trends.</param>
        /// <param name="total">The total number of trends.</param>
        void OnTrendProgress(int current, int total);

        /// <summary>Triggered when the trend reading procedure has been completed.</summary>
        /// <param name="trends">The processed trends.</param>
        void OnTrendEnd(IEnumerable<CoMoMotorTrendData> trends);
    }
}
