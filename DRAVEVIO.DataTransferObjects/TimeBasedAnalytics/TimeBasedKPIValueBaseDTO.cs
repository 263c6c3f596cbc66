using System;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.TimeBasedAnalytics
{
    /// <summary>
    /// value is typed object, so its runtime type after deserialization depends on the serializer
    /// and the payload, not on this class.
    /// </summary>
    public abstract class TimeBasedKPIValueBaseDTO : BaseDTO
    {
        /// <summary>
        /// the identifier of the value getting retrieved. There is a master list for keys for now until there is a better way to streamline the process
        /// </summary>
        [Required]
        public string key { get; set; }

        /// <summary>
        /// Non-nullable, so an unset createdOn holds DateTime.MinValue.
        /// </summary>
        [Required]
        public DateTime createdOn { get; set; }
        /// <summary>
        /// value based from the key. Should be a raw value with no unit conversion. Unit conversion based from locale and standard are provided in the client
        /// </summary>
        [Required]
        public object value { get; set; }
        /// <summary>
        /// description and details are optional free text with no attributes.
        /// </summary>
        public string description { get; set; }
        public string details { get; set; }
    }
}
