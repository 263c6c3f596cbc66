using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors;
using System.Collections.Generic;


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Commands
{
    /// <summary>
    ///     Holds all the Commands defined for the CoMo Pump module.
    /// </summary>
    public class CoMoPumpCommands : CoMoCommands
    {
        /// <summary>
        /// <see cref="DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners.IReadMeasurementsListener.OnResultUpToDate"/>
        /// <see cref="IReadMeasurementsListener.OnBatteryRead"/>
        /// <see cref="IReadMeasurementsListener.OnReadTrendOnDemandComplete"/>
        /// <see cref="IReadMeasurementsListener.OnSelfTestComplete"/>
        /// <see cref="IReadMeasurementsListener.OnBatteryMatrixRead"/>
        /// </summary>
        public CoMoPumpCommand<IReadMeasurementsListener, CoMoMeasurementsRequest, CoMoPumpMeasurementsResponse> ReadMeasurements =>
            New(typeof(ReadMeasurementsProcessor));

        /// <summary>
        /// <see cref="IReadNameplateListener.OnNameplateRead"/>
        /// <see cref="IReadNameplateListener.OnNoNameplateSet"/>
        /// </summary>
        public CoMoPumpCommand<IReadNameplateListener, CoMoPumpNameplateReadRequest, CoMoPumpNameplate> ReadNameplate =>
            New(typeof(ReadNameplateProcessor));

        /// <summary>
        /// <see cref="IReadTrendListener.OnTrendStart"/>
        /// <see cref="IReadTrendListener.OnTrendProgress"/>
        /// <see cref="IReadTrendListener.OnTrendEnd"/>
        /// </summary>
        public CoMoPumpCommand<IReadTrendListener, CoMoReadTrendRequest, List<CoMoPumpTrendData>> ReadTrend =>
            New(typeof(ReadTrendProcessor));

        /// <summary>
        /// <see cref="IWriteNameplateListener.OnNameplateWriteSuccess"/>
        /// </summary>
        public CoMoPumpCommand<IWriteNameplateListener, CoMoPumpNameplateWriteRequest, bool> WriteNameplate =>
            New(typeof(WriteNameplateProcessor));

        /// <summary>
        /// <see cref="IReadTrendOnDemandListener.OnTrendOnDemandRead"/>
        /// </summary>
        public CoMoPumpCommand<IReadTrendOnDemandListener, string, CoMoPumpTrendData> ReadTrendOnDemand =>
            New(typeof(ReadTrendOnDemandProcessor));

        /// <summary>
        /// Private, so Instance is the only collection. Instance is declared new, so it hides the
        /// base Instance only when reached through this type; CoMoCommands.Instance still returns
        /// the base collection. Each command property is expression-bodied, so every read calls New
        /// and converts again rather than returning a cached command.
        /// </summary>
        private CoMoPumpCommands()
        { }

        /// <summary>
        /// The singleton instance of this command collection.
        /// </summary>
        public new static readonly CoMoPumpCommands Instance = new CoMoPumpCommands();
    }
}
