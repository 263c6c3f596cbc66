using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using DRAVEVIO.DataTransferObjects.Asset;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// Request to register a new sensor. Besides the sensor fields it may carry asset properties, a
    /// subscription (level name, start date, duration in months) and configuration profile IDs,
    /// none of them Required.
    /// </summary>
    public class SensorAddRequestDTO : SensorBaseDTO
    {
        /// <summary>
        /// Not Required, unlike the inherited sensorIdentifier; no length limit is set.
        /// </summary>
        public string assetName { get; set; }
        /// <summary>
        /// A tier-1 property of sensor that determines the basic functional use
        /// </summary>
        [Required]
        public int sensorTypeID { get; set; }

        /// <summary>
        /// Unique properties of a sensor that distinguishes it from another sensor with similar base configuration
        /// </summary>
        public IList<SensorPropertyValueRequestDTO> sensorProperties { get; set; }

        /// <summary>
        /// Asset properties of a sensor
        /// </summary>
        public IList<AssetPropertyValueRequestDTO> assetProperties { get; set; }

        /// <summary>
        /// Name of subscription to create associated to the new sensor identifier
        /// </summary>
        public string subscriptionLevelName { get; set; }

        /// <summary>
        /// Nullable because subscription level is nullable
        /// </summary>
        public DateTime? subcriptionStartDate { get; set; }

        /// <summary>
        ///  Time based, unit is in Month
        /// </summary>
        public int subscriptionDuration { get; set; }

        /// <summary>
        ///  Time based, unit is in Month
        /// </summary>
        public int? trialPeriodDuration { get; set; }


        /// <summary>
        /// List of configuration profiles IDs to be associted to the new sensor identifier
        /// </summary>
        public IList<int> configurationProfileIDs { get; set; }
    }
}
