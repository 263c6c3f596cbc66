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
    /// PropertyValue is untyped; readers must cast it according to PropertyType, as nothing here
    /// enforces the pairing.
    /// </summary>
    public class FirmwarePropertyResponse
    {
        public FirmwarePropertyType PropertyType { get; set; }
        public object PropertyValue { get; set; }
        public int FirmwareID { get; set; }
    }
}
