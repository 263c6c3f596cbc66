using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class EventLogAddRequest
    {
        public int AssetID { get; set; }
        public int EventTypeID { get; set; }
        public string EventLogDescription { get; set; }
        /// <summary>
        /// Subtype is optional; EventTypeID is a plain int, so an unset value is 0.
        /// </summary>
        public int? EventLogSubTypeID { get; set; }
    }
}
