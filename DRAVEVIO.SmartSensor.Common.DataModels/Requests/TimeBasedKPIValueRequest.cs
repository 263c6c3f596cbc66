using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class TimeBasedKPIValueRequest
    {
        [Required]
        public string Key { get; set; }
        /// <summary>
        /// CreatedOn is a value type, so an omitted value arrives as default(DateTime) rather than
        /// null.
        /// </summary>
        [Required]
        public DateTime CreatedOn { get; set; }
        /// <summary>
        /// Value Type: The type of value has to be one of the following: int, double, decimal, float, and string.
        /// MaxCharacter Length: 50
        /// </summary>
        [Required]
        [ValueLength(50)]
        public object Value { get; set; }

        /// <summary>
        /// Limits the invariant-culture text of any value type, not only strings.
        /// </summary>
        private sealed class ValueLengthAttribute : ValidationAttribute
        {
            private readonly int _maximumLength;

            public ValueLengthAttribute(int maximumLength)
            {
                _maximumLength = maximumLength;
            }

            /// <summary>
            /// Null passes here, leaving absence to be reported by [Required].
            /// </summary>
            public override bool IsValid(object value)
            {
                // Example: 1234.5 becomes "1234.5", 6 characters, which passes; a 51-character
                // string fails.
                return value == null || Convert.ToString(value, CultureInfo.InvariantCulture).Length <= _maximumLength;
            }
        }

        /// <summary>
        /// Unformatted text string that provides additional information for users to understand more concerning the measurement. Text string might be merged with text of other KPI values.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Unformatted text string that represents two or more sentences regarding the measurement. Text string might be merged with text of other KPI values.
        /// </summary>
        public string Details { get; set; }
        /// <summary>
        /// Structure containing raw data from sensor.
        /// Only valid for "RawData" KPIConfiguration, i.e. "Key".
        /// This guery parameter is ignore for all other "Key".
        /// </summary>
        public RawDataCollectionRequestsModel Parameters { get; set; }
    }
}
