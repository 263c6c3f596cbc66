/*
 * Builds the motor smart-sensor command set as one shared object derived from the base
 * smart-sensor commands. Each property getter passes a processor type to the inherited New method.
 * It then casts the returned object to a command type made of a listener interface and two model
 * types, so callers get matching callback and data types at compile time. Four getters override
 * base members (ReadConfig, SelfTest, WriteConfig, ReadRawData), so those commands are also built
 * from the processor types named here. The class keeps no state of its own, and every property
 * read calls New again.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors;
using System.Collections.Generic;
using BaseSSC = DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands.SmartSensorBaseCommands;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Commands
{
    public class SmartSensorCommands : BaseSSC
    {
        /// <summary>
        /// The single shared instance of the commands.
        /// </summary>
        public static readonly SmartSensorCommands Instance = new SmartSensorCommands();

        /// <summary>
        /// Private so that Instance is the only object of this class; the static readonly field is
        /// assigned once, when the type is initialized.
        /// </summary>
        private SmartSensorCommands()
        {
        }

        /// <summary>
        /// Read Calibrated Data Command
        /// </summary>
        /// <returns>ReadCalibratedData</returns>
        public SmartSensorCommand<IReadCalibratedDataListener, object, SmartSensorCalibratedData> ReadCalibratedData
        {
            // The cast is explicit, so if New returns an object that is not this exact command
            // type, the getter throws InvalidCastException. When adding a command, the processor
            // type and the cast type must be paired consistently.
            get { return (SmartSensorCommand<IReadCalibratedDataListener, object, SmartSensorCalibratedData>)base.New(typeof(ReadCalibratedDataProcessor)); }
        }

        /// <summary>
        /// Read Cumulative Command
        /// </summary>
        /// <returns>ReadCumulative</returns>
        public SmartSensorCommand<IReadCumulativeListener, object, SmartSensorCumulative> ReadCumulative
        {
            // Pairs with IReadCumulativeListener, whose only success callback is OnCumulativeRead,
            // which receives the SmartSensorCumulative result type named here.
            get { return (SmartSensorCommand<IReadCumulativeListener, object, SmartSensorCumulative>)base.New(typeof(ReadCumulativeProcessor)); }
        }

        /// <summary>
        /// Read Measurements Command
        /// </summary>
        /// <returns>ReadMeasurements</returns>
        public SmartSensorCommand<IReadMeasurementsListener, SmartSensorMeasurementsRequest, SmartSensorMeasurementsResponse> ReadMeasurements
        {
            // Unlike the object-typed reads, this command takes a SmartSensorMeasurementsRequest.
            // Its listener also extends IFlowEventListener of the response type and adds callbacks
            // for battery, self test, speed write and trend-on-demand results.
            get { return (SmartSensorCommand<IReadMeasurementsListener, SmartSensorMeasurementsRequest, SmartSensorMeasurementsResponse>)base.New(typeof(ReadMeasurementsProcessor)); }
        }

        /// <summary>
        /// Read Nameplate Command
        /// </summary>
        /// <returns>ReadNameplate</returns>
        public SmartSensorCommand<IReadNameplateListener, object, SmartSensorNameplate> ReadNameplate
        {
            get { return (SmartSensorCommand<IReadNameplateListener, object, SmartSensorNameplate>)base.New(typeof(ReadNameplateProcessor)); }
        }

        /// <summary>
        /// Read Trend Command
        /// </summary>
        /// <returns>ReadTrend</returns>
        public SmartSensorCommand<IReadTrendListener, SmartSensorTrendRequest, List<SmartSensorTrend>> ReadTrend
        {
            // Yields a List of SmartSensorTrend. Its listener reports OnTrendStart with an
            // expected count, then OnTrendProgress per item, then OnTrendEnd with the sequence.
            get { return (SmartSensorCommand<IReadTrendListener, SmartSensorTrendRequest, List<SmartSensorTrend>>)base.New(typeof(ReadTrendProcessor)); }
        }

        /// <summary>
        /// Read Trend on Demand Command
        /// </summary>
        /// <returns>ReadTrendOnDemand</returns>
        public SmartSensorCommand<IReadTrendOnDemandListener, SmartSensorTrendOnDemandRequest, SmartSensorTrend> ReadTrendOnDemand
        {
            // Unlike ReadTrend, this command takes its own request type and yields a single
            // SmartSensorTrend rather than a list.
            get { return (SmartSensorCommand<IReadTrendOnDemandListener, SmartSensorTrendOnDemandRequest, SmartSensorTrend>)base.New(typeof(ReadTrendOnDemandProcessor)); }
        }

        /// <summary>
        /// Write Calibrated Data Command
        /// </summary>
        /// <returns>WriteCalibratedData</returns>
        public SmartSensorCommand<IWriteCalibratedDataListener, float, SmartSensorCalibratedData> WriteCalibratedData
        {
            // The input is a single float, yet the result type is the full
            // SmartSensorCalibratedData, which the listener receives in
            // OnCalibratedDataWriteSuccess.
            get { return (SmartSensorCommand<IWriteCalibratedDataListener, float, SmartSensorCalibratedData>)base.New(typeof(WriteCalibratedDataProcessor)); }
        }

        /// <summary>
        /// Write Nameplate Command
        /// </summary> 
        /// <returns>WriteNameplate</returns>
        public SmartSensorCommand<IWriteNameplateListener, SmartSensorNameplate, bool> WriteNameplate
        {
            // The result type is bool, while the listener's OnNameplateWriteSuccess callback takes
            // no argument.
            get { return (SmartSensorCommand<IWriteNameplateListener, SmartSensorNameplate, bool>)base.New(typeof(WriteNameplateProcessor)); }
        }

        /// <summary>
        /// Write SpeedMagRMS Command
        /// </summary>
        /// <returns>WriteSpeedMagRMS</returns>
        public SmartSensorCommand<IWriteSpeedMagRMSListener, SmartSensorSpeedMagRMS, bool> WriteSpeedMagRMS
        {
            // The listener callback OnSpeedMagRMSWriteComplete(bool) has the same signature as the
            // one on IReadMeasurementsListener, so one class implementing both interfaces receives
            // both through a single method.
            get { return (SmartSensorCommand<IWriteSpeedMagRMSListener, SmartSensorSpeedMagRMS, bool>)base.New(typeof(WriteSpeedMagRMSProcessor)); }
        }

        /// <summary>
        /// Read Raw Magnetometer Command
        /// </summary>
        /// <returns>ReadRawMagnetometer</returns>
        public SmartSensorCommand<IReadRawMagnetometerListener, object, byte[]> ReadRawMagnetometer
        {
            // Yields raw bytes, and its listener receives start, current/total progress, and end
            // callbacks, with the byte array arriving at the end.
            get { return (SmartSensorCommand<IReadRawMagnetometerListener, object, byte[]>)base.New(typeof(ReadRawMagnetometerProcessor)); }
        }

        /// <summary>
        /// Read Configuration Command.
        /// </summary>
        /// <returns>ReadConfig</returns>
        public override SmartSensorBaseCommand<DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners.IReadConfigListener, object, DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.SmartSensorTagConfig> ReadConfig
        {
            // Overrides the base member, so it returns the base command type with base listener
            // and model types, fully qualified here.
            get { return (SmartSensorBaseCommand<DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners.IReadConfigListener, object, DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.SmartSensorTagConfig>)base.New(typeof(ReadConfigProcessor)); }
        }

        /// <summary>
        /// Self Test.
        /// </summary>
        /// <returns>SelfTest</returns>
        public override SmartSensorBaseCommand<DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners.ISelfTestListener, DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.SmartSensorSelfTestRequest, DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.SmartSensorSelfTest> SelfTest
        {
            get { return (SmartSensorBaseCommand<DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners.ISelfTestListener, DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.SmartSensorSelfTestRequest, DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.SmartSensorSelfTest>)base.New(typeof(SelfTestProcessor)); }
        }

        /// <summary>
        /// Write Configuration Command.
        /// </summary>
        /// <returns>WriteConfig</returns>
        public override SmartSensorBaseCommand<DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners.IWriteConfigListener, DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.SmartSensorTagConfig, bool> WriteConfig
        {
            get { return (SmartSensorBaseCommand<DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners.IWriteConfigListener, DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.SmartSensorTagConfig, bool>)base.New(typeof(WriteConfigProcessor)); }
        }

        /// <summary>
        /// Read Raw Data Command.
        /// </summary>
        /// <returns>ReadRawData</returns>
        public override SmartSensorBaseCommand<DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners.IReadRawDataListener, object, byte[]> ReadRawData
        {
            // The fourth override; like ReadRawMagnetometer, it yields a byte array, but it uses
            // the base listener interface for raw data.
            get { return (SmartSensorBaseCommand<DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners.IReadRawDataListener, object, byte[]>)base.New(typeof(ReadRawDataProcessor)); }
        }
    }
}
