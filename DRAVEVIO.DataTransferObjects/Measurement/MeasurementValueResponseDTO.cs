using System;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// A single reading. The value is typed object; the timestamp and calibration are optional. A
    /// quality flag marks anomalies.
    /// </summary>
    public class MeasurementValueResponseDTO : BaseDTO
    {

        /// <value> Measurement value which measured in time </value>
        public object measurementValue { get; set; }

        /// <value> Measurement date taken in asset download, maybe local or server</value>
        public DateTime? measurementCreated { get; set; }

        /// <value> Measurement calibration value for equation with measurementValue</value>
        public double? measurementCalibration { get; set; }

        /// <value>Measurement anomaly flag, difers from value or calibration</value>
        public QualityFlag qualityFlag { get; set; }
    }
}
