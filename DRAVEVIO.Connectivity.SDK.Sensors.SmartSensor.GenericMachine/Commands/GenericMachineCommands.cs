using DRAVEVIO.Connectivity.SDK.Core.Command.Flow;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Events;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models;
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Commands
{
    /// <summary>
    /// Device commands for SmartSensor Generic Machine only
    /// </summary>
    /// <seealso cref="SmartSensorBaseCommands" />
    public class GenericMachineCommands : SmartSensorBaseCommands
    {
        #region Construction and finalization

        /// <summary>
        /// Returns the singleton <see cref="GenericMachineCommands"/> instance.
        /// </summary>
        public static readonly GenericMachineCommands Instance = new GenericMachineCommands();

        /// <summary>
        /// Prevents a default instance of the <see cref="GenericMachineCommands"/> class from being created.
        /// </summary>
        private GenericMachineCommands()
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the read cumulative command descriptor.
        /// </summary>
        public GenericMachineCommand<IReadCumulativeListener, object, GenericMachineCumulative> ReadCumulative => New(typeof(ReadCumulativeProcessor));

        /// <summary>
        /// Gets the read trend command descriptor.
        /// </summary>
        public GenericMachineCommand<IReadTrendListener, GenericMachineTrendRequest, List<GenericMachineTrend>> ReadTrend => New(typeof(ReadTrendProcessor));
        /// <summary>
        /// Being expression-bodied, this calls New on every read of the property, so callers get a
        /// fresh descriptor each time rather than a cached one. The generic arguments fix the
        /// contract: the listener must implement IReadMeasurementsListener, the input is a
        /// GenericMachineMeasurementsRequest and the output a GenericMachineMeasurementsResponse.
        /// Changing any of them changes what every caller has to pass and handle.
        /// </summary>
        public GenericMachineCommand<IReadMeasurementsListener, GenericMachineMeasurementsRequest, GenericMachineMeasurementsResponse> ReadMeasurements => New(typeof(ReadMeasurementsProcessor));

        /// <summary>
        /// Gets the read config command descriptor.
        /// </summary>
        public override SmartSensorBaseCommand<IReadConfigListener, object, SmartSensorTagConfig> ReadConfig => New(typeof(ReadConfigProcessor));

        /// <summary>
        /// Gets the self test command descriptor.
        /// </summary>
        public override SmartSensorBaseCommand<ISelfTestListener, SmartSensorSelfTestRequest, SmartSensorSelfTest> SelfTest => New(typeof(SelfTestProcessor));

        /// <summary>
        /// Gets the write config command descriptor.
        /// </summary>
        public override SmartSensorBaseCommand<IWriteConfigListener, SmartSensorTagConfig, bool> WriteConfig => New(typeof(WriteConfigProcessor));
        #endregion
    }
}
