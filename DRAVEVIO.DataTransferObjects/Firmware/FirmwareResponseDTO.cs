/*
 * Firmware details layered on FirmwareBaseResponseDTO: sensor type, sensor count, creator and
 * updater, state with its date, deploy date, flash loader version and an optional minimum
 * firmware. The creator and updater IDs and all three dates are nullable.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.SensorType;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareResponseDTO : FirmwareBaseResponseDTO
    {
        public SensorTypeDTO sensorType { get; set; }

        public int firmwareID { get; set; }

        public int nrOfSensors { get; set; }

        public DateTime? firmwareCreatedOn { get; set; }

        public int? firmwareCreatedByUserID { get; set; }

        public string firmwareCreatedByUserName { get; set; }

        public int? firmwareUpdatedByUserID { get; set; }

        public string firmwareUpdatedByUserName { get; set; }

        public FirmwareState firmwareState { get; set; }

        public DateTime? firmwareStateDate { get; set; }

        public DateTime? deployDate { get; set; }

        public string flashLoaderVersion { get; set; }

        public int? minimumFirmwareID { get; set; }

        public string minimumFirmwareVersion { get; set; }

        /// <summary>
        /// Compatible firmware entries use this same type, so each entry can hold its own
        /// compatibility list in turn.
        /// </summary>
        public IList<FirmwareResponseDTO> compatibility { get; set; }
    }
}
