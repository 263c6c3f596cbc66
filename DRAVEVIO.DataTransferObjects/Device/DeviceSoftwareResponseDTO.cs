using System;

namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// Class <c>DeviceSoftwareResponseDTO</c> models the device software response attributes.
    /// Inherits from DeviceSoftwareBaseDTO.
    /// </summary>
    public class DeviceSoftwareResponseDTO : DeviceSoftwareBaseDTO
    {
        /// <summary>
        /// Creation fields are non-nullable while the last-state fields are nullable, so a record
        /// can lack a state update but not a creation date or creating user. softwareID,
        /// softwareStateID and numberOfGateways read as 0 when unset.
        /// </summary>
        public int softwareID { get; set; }
        /// <summary>
        /// device software comment
        /// </summary>
        public string comment { get; set; }
        /// <summary>
        /// device software state ID
        /// </summary>
        public int softwareStateID { get; set; }
        /// <summary>
        /// device software last state date
        /// </summary>
        public DateTime? lastStateUpdatedOn { get; set; }
        /// <summary>
        /// device software creation date
        /// </summary>
        public DateTime createdOn { get; set; }
        /// <summary>
        /// device software createdByUserId
        /// </summary>
        public int createdByUserID { get; set; }

        /// <summary>
        /// device software createdByUserName
        /// </summary>
        public string createdByUserName { get; set; }

        /// <summary>
        /// device software lastStateByUserID
        /// </summary>
        public int? lastStateUpdatedByUserID { get; set; }

        /// <summary>
        /// device software lastStateByUserName
        /// </summary>
        public string lastStateUpdatedByUserName { get; set; }

        /// <summary>
        /// number of gateways
        /// </summary>
        public int numberOfGateways { get; set; }

        /// <summary>
        /// checksum of description file
        /// </summary>
        public string checksum { get; set; }
    }
}
