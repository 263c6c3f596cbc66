using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class MeasurementData
    {
        public string DeviceUID { get; set; }
        public DateTime MeasurementTakenOn { get; set; }
        public string UniqueID { get; set; }
        public string FirmwareVersion { get; set; }
        public string ApplicationVersion { get; set; }
        public IList<MeasurementTrendData> TrendData { get; set; }
        public int AssetID { get; set; }
        public string AssetUniqueID { get; set; }

        /// <summary>
        /// Sync time is the envelope timestamp, never a trend entry's.
        /// </summary>
        public DateTime GetLastSyncDateTime() => MeasurementTakenOn;

        /// <summary>
        /// Latest MeasurementCreatedOn among non-null entries, even if earlier than
        /// MeasurementTakenOn. Null, empty or all-null TrendData gives MeasurementTakenOn. Example:
        /// entries at 10:00 and 10:05, taken at 10:10, gives 10:05.
        /// </summary>
        public DateTime GetLastMeasurementDateTime() =>
            TrendData?.Where(p => p != null).Select(p => p.MeasurementCreatedOn).DefaultIfEmpty(MeasurementTakenOn).Max() ?? MeasurementTakenOn;
    }
}
