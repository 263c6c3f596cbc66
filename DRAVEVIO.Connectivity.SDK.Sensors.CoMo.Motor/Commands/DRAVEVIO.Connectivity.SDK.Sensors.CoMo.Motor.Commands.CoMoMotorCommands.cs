/*
 * Exposes the motor sensor's commands as properties of one shared instance. Each getter passes a
 * processor type and a null second argument to the inherited New, then casts the result to a
 * command type. That type's generic arguments fix which listener receives the callbacks and what
 * the command takes and returns. Callers choose a command here, and the matching processor does
 * the device work.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Commands
{
    public class CoMoMotorCommands : CoMoCommands
    {
        /// <summary>Gets the read nameplate command.</summary>
        public CoMoMotorCommand<IReadNameplateListener, object, CoMoMotorNameplate> ReadNameplate
        {
            get
            { return (CoMoMotorCommand<IReadNameplateListener, object, CoMoMotorNameplate>)New(typeof(ReadNameplateProcessor), null); }
        }

        /// <summary>Gets the write nameplate command.</summary>
        public CoMoMotorCommand<IWriteNameplateListener, CoMoMotorNameplate, bool> WriteNameplate
        {
            // Takes the nameplate to write as input and returns a bool result.
            get { return (CoMoMotorCommand<IWriteNameplateListener, CoMoMotorNameplate, bool>)New(typeof(WriteNameplateProcessor), null); }
        }

        /// <summary>Gets the read measurements command.</summary>
        public CoMoMotorCommand<IReadMeasurementsListener, CoMoMeasurementsRequest, CoMoMotorMeasurementsResponse> ReadMeasurements
        {
            get
            { return (CoMoMotorCommand<IReadMeasurementsListener, CoMoMeasurementsRequest, CoMoMotorMeasurementsResponse>)New(typeof(ReadMeasurementsProcessor), null); }
        }

        /// <summary>Gets the read trend command.</summary>
        public CoMoMotorCommand<IReadTrendListener, CoMoReadTrendRequest, List<CoMoMotorTrendData>> ReadTrend
        {
            get { return (CoMoMotorCommand<IReadTrendListener, CoMoReadTrendRequest, List<CoMoMotorTrendData>>)New(typeof(ReadTrendProcessor), null); }
        }

        /// <summary>Gets the read trend on demand command.</summary>
        public CoMoMotorCommand<IReadTrendOnDemandListener, string, CoMoMotorTrendData> ReadTrendOnDemand
        {
            // Unlike ReadTrend, which takes a request and returns a list, this takes a string and
            // returns a single trend record.
            get { return (CoMoMotorCommand<IReadTrendOnDemandListener, string, CoMoMotorTrendData>)New(typeof(ReadTrendOnDemandProcessor), null); }
        }

        /// <summary>
        /// The only instance, because the constructor below is private.
        /// </summary>
        public static readonly CoMoMotorCommands Instance = new CoMoMotorCommands();

        private CoMoMotorCommands()
        {
        }
    }
}
