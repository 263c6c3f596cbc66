using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class AssetGroupResponse
    {
        public int AssetGroupID { get; set; }
        public string AssetGroupName { get; set; }
        public int AssetCount { get; set; }
        /// <summary>
        /// Non-nullable, so a missing parent can only show as 0, unlike the nullable AssetGroupID
        /// on asset types.
        /// </summary>
        public int AssetGroupParentID { get; set; }
        public string AssetGroupParentName { get; set; }
        public UserOrganizationResponse Organization { get; set; }
    }
}
