/*
 * One entry of a sensor's commissioning record: the asset, plant and organization, the acting
 * user, and commissioning and decommissioning dates. Deletion is described by a DeletetionReason
 * enum with a timestamp and comment. The commissioning and deletion dates are nullable, so an
 * entry may lack them.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorCommissionHistoryResponseDTO : BaseDTO
    {
        public int assetID { get; set; }
        public string assetName { get; set; }
        public int plantID { get; set; }
        public string plantName { get; set; }
        public int organizationID { get; set; }
        public string organizationName { get; set; }
        public bool isPrivateOrganization { get; set; }
        public DeletetionReason deleteReasonID { get; set; }
        public DateTime? deleteTimestamp { get; set; }
        public string deleteComment { get; set; }
        public int userID { get; set; }
        public string userName { get; set; }
        public DateTime? commisionedOn { get; set; }
        public DateTime? decommisionedOn { get; set; }
        public bool isCommissioned { get; set; }
    }
}
