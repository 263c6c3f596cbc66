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
    /// Describes a sensor type and the properties and profiles attached to that type.
    /// </summary>
    public class SensorTypeResponse
    {
        public SensorType SensorTypeId { get; set; }
        public string SensorTypeName { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// TypeProperties uses the same property shape as SensorResponse.Properties.
        /// </summary>
        public IList<SensorPropertyValueResponse> TypeProperties { get; set; }
        public IList<ConfigurationProfile> ConfigurationProfiles { get; set; }
    }
}
