using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class MeasurementDataField
    {
        public string MeasurementTypeCode { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Byte arrays become Base64. Anything else uses invariant culture, so 1.5 stays "1.5" on
        /// any locale. A null value gives an empty string.
        /// </summary>
        public static MeasurementDataField Build(string measurementTypeCode, object value)
        {
            return new MeasurementDataField
            {
                MeasurementTypeCode = measurementTypeCode,
                Value = value is byte[] bytes ? Convert.ToBase64String(bytes) : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Boxes and forwards, so the byte[] check still runs on the runtime type.
        /// </summary>
        public static MeasurementDataField Build<T>(string measurementTypeCode, T value)
        {
            return Build(measurementTypeCode, (object)value);
        }
    }
}
