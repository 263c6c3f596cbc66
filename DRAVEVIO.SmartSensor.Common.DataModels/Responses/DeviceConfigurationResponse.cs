using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class DeviceConfigurationResponse
    {
        public string ApiKey { get; set; }
        /// <summary>
        /// Non-nullable, so an unset timestamp reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime LastUpdateTimestamp { get; set; }
        public IList<DeviceConfigurationProperty> DeviceProperties { get; set; }
        public DeviceType DeviceType { get; set; }
        /// <summary>
        /// Category id is nullable and the name is a separate string; either may be absent.
        /// </summary>
        public int? DeviceCategoryID { get; set; }
        public string DeviceCategoryName { get; set; }
    }
}
