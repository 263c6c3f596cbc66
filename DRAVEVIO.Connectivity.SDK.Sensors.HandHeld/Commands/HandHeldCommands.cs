using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Commands {
    public class HandHeldCommands : CommandsBase {
        public static readonly HandHeldCommands Instance = new HandHeldCommands();

        /// <summary>
        /// Expression-bodied getters, so New runs on every property access; the generic arguments
        /// fix each command's listener, input and output types.
        /// </summary>
        public HandHeldCommand<IReadMeasurementsListener, HandHeldMeasurementRequest, HandHeldMeasurement> ReadMeasurements => New(typeof(ReadMeasurementsProcessor));

        public HandHeldCommand<IReadNameplateListener, object, HandHeldNameplate> ReadNameplate => New(typeof(ReadNameplateProcessor));

        public HandHeldCommand<IReadRawDataListener, HandHeldRawDataSetRequest, HandHeldRawDataSetResponse> ReadRawData => New(typeof(ReadRawDataProcessor));

        public HandHeldCommand<IReadRTCListener, object, System.DateTime> ReadRTC => New(typeof(ReadRTCProcessor));

        public HandHeldCommand<IReadTrendListener, object, HandHeldMeasurement> ReadTrend => New(typeof(ReadTrendProcessor));

        public HandHeldCommand<ITurnOffListener, object, bool> TurnOff => New(typeof(TurnOffProcessor));

        public HandHeldCommand<IWriteNameplateListener, HandHeldNameplate, bool> WriteNameplate => New(typeof(WriteNameplateProcessor));

        public HandHeldCommand<IWriteRTCListener, System.DateTime, bool> WriteRTC => New(typeof(WriteRTCProcessor));

        /// <summary>
        /// Every command in this set needs an open connection to the device before it runs.
        /// </summary>
        protected override bool IsConnectionRequired() {
            return true;
        }

        /// <summary>
        /// Private constructor, so Instance is the only HandHeldCommands object.
        /// </summary>
        private HandHeldCommands() {
        }
    }
}
