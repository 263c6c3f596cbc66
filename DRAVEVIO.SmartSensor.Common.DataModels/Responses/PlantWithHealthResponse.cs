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
    /// Same fields as PlantResponse plus HealthStatus, declared separately rather than inherited,
    /// so changes to one must be mirrored by hand.
    /// </summary>
    public class PlantWithHealthResponse
    {
        public string PlantName { get; set; }
        public string PinNumber { get; set; }
        public int? IndustryTypeID { get; set; }
        public string Country { get; set; }
        public string CountryCode { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public string LocationLatitude { get; set; }
        public string LocationLongitude { get; set; }
        public string SiteIdentifier { get; set; }
        public int PlantID { get; set; }
        public UserOrganizationResponse Organization { get; set; }
        public string IndustryTypeName { get; set; }
        public string UniqueID { get; set; }
        /// <summary>
        /// Non-nullable enum, so an unset value reads as its zero member.
        /// </summary>
        public AssetHealthStatus HealthStatus { get; set; }
        public int OrganizationID { get; set; }
    }
}
