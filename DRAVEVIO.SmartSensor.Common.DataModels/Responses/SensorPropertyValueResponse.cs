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
    /// PropertyValue is held as object, so callers cast it themselves; the type stored there is not
    /// fixed by this class.
    /// </summary>
    public class SensorPropertyValueResponse
    {
        public string PropertyKey { get; set; }
        public string PropertyName { get; set; }
        public int PropertyKeySequenceNo { get; set; }
        public string PropertyDataType { get; set; }
        public bool PropertyIsVisible { get; set; }
        public bool PropertyIsDataList { get; set; }
        public object PropertyValue { get; set; }
    }
}
