using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class UserOrganizationResponse
    {
        public string OrganizationName { get; set; }
        /// <summary>
        /// OrganizationID and JoinedOn are nullable, so an organization can be described without an
        /// id or a join time.
        /// </summary>
        public int? OrganizationID { get; set; }
        public bool IsPrivateOrgarnization { get; set; }
        public DateTime? JoinedOn { get; set; }
    }
}
