using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class FirmwareResponse
    {
        public string FirmwareChangeLog { get; set; }
        public string FirmwareVersion { get; set; }
        public SensorTypeResponse SensorType { get; set; }
        public int FirmwareID { get; set; }
        /// <summary>
        /// Plain int count that reads as 0 when not set.
        /// </summary>
        public int NrOfSensors { get; set; }
        public DateTime? FirmwareCreatedOn { get; set; }
        public int? FirmwareCreatedByUserID { get; set; }
        public string FirmwareCreatedByUserName { get; set; }
        public int? FirmwareUpdatedByUserID { get; set; }
        public string FirmwareUpdatedByUserName { get; set; }
        public FirmwareState FirmwareState { get; set; }
        public DateTime? FirmwareStateDate { get; set; }
        public DateTime? DeployDate { get; set; }
        public string FlashLoaderVersion { get; set; }
        /// <summary>
        /// Nullable id paired with MinimumFirmwareVersion text; nothing here keeps the two in sync.
        /// </summary>
        public int? MinimumFirmwareID { get; set; }
        public string MinimumFirmwareVersion { get; set; }
        /// <summary>
        /// Nests more FirmwareResponse items, each of which may carry its own Compatibility list,
        /// so the structure is recursive.
        /// </summary>
        public IList<FirmwareResponse> Compatibility { get; set; }
    }
}
