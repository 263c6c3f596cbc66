using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// TimeStamp and UserId are nullable, so a comment can carry text without an author or a time.
    /// </summary>
    public class EventLogCommentResponse
    {
        public string Comment { get; set; }
        public DateTime? TimeStamp { get; set; }
        public int? UserId { get; set; }
        public string UserName { get; set; }
    }
}
