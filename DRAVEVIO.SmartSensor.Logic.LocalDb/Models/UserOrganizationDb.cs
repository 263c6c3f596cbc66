/*
 * Stores one organization per OrganizationID with its name, its private flag and an optional
 * joining time.
 */
using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("UserOrganizationDb")]
    public class UserOrganizationDb
    {
        [PrimaryKey]
        public int OrganizationID { get; set; }

        public bool IsPrivateOrgarnization { get; set; }

        public string OrganizationName { get; set; }

        public DateTime? JoinedOn { get; set; }
    }
}
