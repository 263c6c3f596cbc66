/*
 * Abstract sensor core for the add request and the detail response: a required identifier plus
 * hardware revision, batch and firmware version strings. Each labelled member has a Description
 * and a SensorTemplateSequenceNumber, here 1 to 4 and 108. Other DTOs shown use 105, 111 and 113
 * to 115 within that gap.
 */
using DRAVEVIO.DataTransferObjects.Attributes;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public abstract class SensorBaseDTO : BaseDTO
    {
        [Required]
        [Description("Sensor Identifier")]
        [SensorTemplateSequenceNumber(1)]
        public string sensorIdentifier { get; set; }
        /// <summary>
        /// Has no Description or sequence attribute, unlike its neighbours.
        /// </summary>
        public int assetTypeID { get; set; }

        [Description("Hardware Revision")]
        [SensorTemplateSequenceNumber(2)]
        public string revision { get; set; }

        [Description("Manufacturing Batch")]
        [SensorTemplateSequenceNumber(3)]
        public string manufacturingBatch { get; set; }

        [Description("Base Firmware Version")]
        [SensorTemplateSequenceNumber(4)]
        public string baseFirmwareVersion { get; set; }

        [Description("Current Firmware Version")]
        [SensorTemplateSequenceNumber(108)]
        public string firmwareVersion { get; set; }
    }
}
