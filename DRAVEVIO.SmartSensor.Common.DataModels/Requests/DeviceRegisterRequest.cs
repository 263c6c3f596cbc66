using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class DeviceRegisterRequest
    {
        public string DeviceUID { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string OsType { get; set; }
        public string OsVersion { get; set; }
        public string AppVersion { get; set; }
        /// <summary>
        /// Category travels both as a nullable ID and as a name; nothing here keeps the two
        /// consistent.
        /// </summary>
        public int? DeviceCategoryID { get; set; }
        /// <summary>
        /// Non-nullable enum, so an unset value reads as the enum's zero member.
        /// </summary>
        public DeviceType DeviceType { get; set; }
        public string Description { get; set; }
        public string DeviceName { get; set; }
        public string DeviceCategoryName { get; set; }
    }
}
