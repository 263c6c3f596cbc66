using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// Structure used to set the features of a sensor.
    /// </summary>
    public class SensorFeatureRequest
    {
        /// <summary>
        /// Unique hardware identifier of the gateway, the MachSense-R, or the handheld device.
        /// </summary>
        public string UniqueId { get; set; }

        /// <summary>
        /// Unique identifier of the sensor.
        /// </summary>
        public string SensorIdentifier { get; set; }

        /// <summary>
        /// Type of sensor that is being used.
        /// </summary>
        public int SensorTypeId { get; set; }

        /// <summary>
        /// Not marked Required, so a null or empty list passes validation; code handling the
        /// request has to cope with both.
        /// </summary>
        public IList<SensorFeatureValueRequest> Features { get; set; }
    }
}
