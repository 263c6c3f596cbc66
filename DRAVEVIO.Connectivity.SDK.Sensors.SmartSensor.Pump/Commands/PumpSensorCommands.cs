namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Commands
{
    using Sensors.SmartSensor.Base.Commands;
    using Core.Command;
    using Processors;
    using Listeners;
    using Models;
    using SDK.Sensors.SmartSensor.Base.Listeners;
    using System.Collections.Generic;
    using SDK.Sensors.SmartSensor.Base.Models;

    /// <summary>
    /// A class that encapsulates all the commands available on a pump sensor.
    /// </summary>
    public class PumpSensorCommands : SmartSensorBaseCommands
    {
        /// <summary>
        /// A singleton instance
        /// </summary>
        public static readonly PumpSensorCommands Instance = new PumpSensorCommands();

        /// <summary>
        /// Gets the read vibration readings command
        /// </summary>
        public PumpSensorCommand<IReadMeasurementsListener, PumpSensorMeasurementsRequest, PumpSensorMeasurementsResponse> ReadMeasurements { get { return New(typeof(ReadMeasurementsProcessor)); } }

        /// <summary>
        /// Gets the read sensor nameplate command
        /// </summary>
        public PumpSensorCommand<IReadNameplateListener, PumpSensorNameplateReadRequest, SDK.Sensors.PumpSensor.Models.PumpSensorNameplate> ReadNameplate { get { return New(typeof(ReadNameplateProcessor)); } }

        /// <summary>
        /// Gets the write sensor nameplate command
        /// </summary>
        public PumpSensorCommand<IWriteNameplateListener, PumpSensorNameplateWriteRequest, bool> WriteNameplate { get { return New(typeof(WriteNameplateProcessor)); } }

        /// <summary>
        /// Gets the read sensor cumulative command
        /// </summary>
        public PumpSensorCommand<IReadCumulativeListener, object, PumpSensorCumulative> ReadCumulative { get { return New(typeof(ReadCumulativeProcessor)); } }

        /// <summary>
        /// Gets the read sensor trend command
        /// </summary>
        public PumpSensorCommand<IReadTrendListener, PumpSensorTrendRequest, List<PumpSensorTrend>> ReadTrend { get { return New(typeof(ReadTrendProcessor)); } }

        /// <summary>
        /// Gets the read trend on demand command
        /// </summary>
        public PumpSensorCommand<IReadTrendOnDemandListener, PumpSensorTrendOnDemandRequest, PumpSensorTrend> ReadTrendOnDemand { get { return New(typeof(ReadTrendOnDemandProcessor)); } }
        
        /// <summary>
        /// Gets the read sensor tag configuration command
        /// </summary>
        public override SmartSensorBaseCommand<IReadConfigListener, object, SmartSensorTagConfig> ReadConfig { get { return New(typeof(ReadConfigProcessor)); } }

        /// <summary>
        /// Gets the self-test command
        /// </summary>
        public override SmartSensorBaseCommand<ISelfTestListener, SmartSensorSelfTestRequest, SmartSensorSelfTest> SelfTest { get { return New(typeof(SelfTestProcessor)); } }

        /// <summary>
        /// Gets the write sensor tag configuration command
        /// </summary>
        public override SmartSensorBaseCommand<IWriteConfigListener, SmartSensorTagConfig, bool> WriteConfig { get { return New(typeof(WriteConfigProcessor)); } }

        /// <summary>
        /// Private, so Instance is the only object of this class. ReadConfig, SelfTest and
        /// WriteConfig override the base catalog, so callers typed against SmartSensorBaseCommands
        /// still get this assembly's processors. Each property pairs a processor type with
        /// listener, input and output type arguments, so when a processor is swapped its listener
        /// and model types have to be changed with it.
        /// </summary>
        private PumpSensorCommands() { }
    }
}
