/*
 * Full view of one sensor on top of SensorBaseDTO: asset and plant links, configuration profiles,
 * properties, organization, sensor type, subscription, firmware ID, trial period and last state.
 * Six properties carry a SensorTemplateSequenceNumber together with a Description text label; the
 * rest carry neither.
 */
using DRAVEVIO.DataTransferObjects.Organization;
using DRAVEVIO.DataTransferObjects.SensorType;
using DRAVEVIO.DataTransferObjects.User;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAVEVIO.DataTransferObjects.Attributes;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorResponseDTO : SensorBaseDTO
    {
        public int? assetID { get; set; }
        public int? plantID { get; set; }
        public IList<ConfigurationProfileDTO> configurationProfiles { get; set; }
        /// <summary>
        /// Read in ascending order the numbers give 101 lastActivityDate, 102 lastResetDate, 103
        /// assetName, 104 plantName, 106 commisioningDate, 107 location, which is not declaration
        /// order, since assetName is declared last.
        /// </summary>
        [SensorTemplateSequenceNumber(101), Description("Last Activity Date")]
        public DateTime? lastActivityDate { get; set; }
        [SensorTemplateSequenceNumber(102), Description("Last Reset Date")]
        public DateTime? lastResetDate { get; set; }
        [SensorTemplateSequenceNumber(104), Description("Plant Name")]
        public string plantName { get; set; }
        [SensorTemplateSequenceNumber(106), Description("Commisioning Date")]
        public DateTime? commisioningDate { get; set; }
        public bool isCommissioned { get; set; }
        public int firmwareID { get; set; }
        [SensorTemplateSequenceNumber(107), Description("Location")]
        public string location { get; set; }
        public UserOrganizationResponseDTO organization { get; set; }
        public SensorTypeDTO sensorType { get; set; }
        public IList<SensorPropertyValueResponseDTO> properties { get; set; }
        public SensorActiveSubscriptionResponseDTO subscription { get; set; }
        [SensorTemplateSequenceNumber(103), Description("Asset Name")]
        public string assetName { get; set; }
        public int? trialPeriodDuration { get; set; }
        /// <summary>
        /// Nullable, so a sensor with no recorded state holds null.
        /// </summary>
        public SensorState? lastSensorState { get; set; }
        /// <summary>
        /// Non-nullable, so when unset it reads DateTime.MinValue even while lastSensorState is
        /// null.
        /// </summary>
        public DateTime lastSensorStateCreatedOn { get; set; }
    }
}
