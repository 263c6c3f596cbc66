using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// Structure used to create a register-for-asset replace request.
    /// </summary>
    /// <example>
    /// <![CDATA[
    /// {
    ///   "SensorIdentifier": "xyz",
    ///   "SensorTypeId": 1, /* ref. EntityType.SensorTypeId */
    ///   "FirmwareVersion": "3.0.1.7",
    ///   "UpdateSubscription": true,
    /// }
    /// ]]>
    /// </example>
    public class SensorReplaceRequest
    {
        /// <summary>
        /// Unique identifier of the sensor.
        /// </summary>
        [Required]
        public string SensorIdentifier { get; set; }

        /// <summary>
        /// Type of sensor that is being used.
        /// </summary>
        [Required]
        public int SensorTypeId { get; set; }

        /// <summary>
        /// Indicator of subscription change
        /// </summary>
        [Required]
        public bool UpdateSubscription { get; set; }

        /// <summary>
        /// Targeted Sensor Firmware Version.
        /// </summary>
        [RegularExpression(FirmwareVersionRegEx.Regex, ErrorMessage = FirmwareVersionRegEx.ErrorMessage)]
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Unique identifiers of config profile associated with the configuration profiles belonging to the User Organization.
        /// </summary>
        [Required]
        [MaxLength(4)]
        public IList<int?> ConfigurationProfileIDs { get; set; }
    }
}
