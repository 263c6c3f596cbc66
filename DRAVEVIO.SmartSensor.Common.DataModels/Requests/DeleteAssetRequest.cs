using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class DeleteAssetRequest
    {
        public int AssetId { get; set; }
        public string AssetName { get; set; }
        public string Comment { get; set; }
        public int? ReasonID { get; set; }
        /// <summary>
        /// ResetSensor and ResetTimestamp are independent here; nothing in this class ties the
        /// timestamp to the flag.
        /// </summary>
        public bool ResetSensor { get; set; }
        public DateTime? ResetTimestamp { get; set; }
    }
}
