using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class AssetMeasurementResponse
    {
        public string UniqueID { get; set; }
        public HealthStatus HealthStatus { get; set; }
        public bool IsCumulative { get; set; }
        public bool IsEditable { get; set; }
        public bool IsVisible { get; set; }
        public bool IsHealthParameter { get; set; }
        public string MeasurementTypeCode { get; set; }
        public int MeasurementTypeID { get; set; }
        public string MeasurementTypeName { get; set; }
        public int MeasurementTypePrecision { get; set; }
        /// <summary>
        /// Unit group ID is nullable, so a measurement may come without a unit group.
        /// </summary>
        public int? MeasurementTypeUnitGroupID { get; set; }
        public string MeasurementTypeUnitGroupName { get; set; }
        public int MeasurementTypeSequenceNo { get; set; }
        /// <summary>
        /// Value arrives as text; precision, unit group and calibration travel beside it as
        /// separate fields.
        /// </summary>
        public string MeasurementValue { get; set; }
        public bool IsCalibrationEnabled { get; set; }
        public double? MeasurementCalibration { get; set; }
        public QualityIndex QualityFlag { get; set; }
        /// <summary>
        /// Nullable, unlike the non-nullable timestamps on the asset responses.
        /// </summary>
        public DateTime? TimeStamp { get; set; }
    }
}
