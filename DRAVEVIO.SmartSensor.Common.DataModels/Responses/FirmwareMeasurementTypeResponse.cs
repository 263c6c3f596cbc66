using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// How one measurement type behaves under a given firmware, including the configuration
    /// profiles it belongs to.
    /// </summary>
    public class FirmwareMeasurementTypeResponse
    {
        public int MeasurementTypeID { get; set; }
        public bool IsEditable { get; set; }
        public bool IsHealthParameter { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsVisible { get; set; }
        public bool IsCalibrationEnabled { get; set; }
        public bool EnableDataValidation { get; set; }
        public string MeasurementTypeCode { get; set; }
        public string MeasurementTypeName { get; set; }
        public MeasurementUnitGroup MeasurementUnitGroup { get; set; }
        /// <summary>
        /// A free string, not an enum, so unknown data type names pass through unchecked.
        /// </summary>
        public string MeasurementTypeDataType { get; set; }
        public int MeasurementTypePrecision { get; set; }
        public bool IsCumulative { get; set; }
        public int MeasurementTypeSequenceNo { get; set; }
        /// <summary>
        /// Each ConfigurationProfile lists MeasurementTypes of this same type, so the object graph
        /// can loop when both sides are populated.
        /// </summary>
        public IList<ConfigurationProfile> ConfigurationProfiles { get; set; }
        public AssetTypeId AssetTypeID { get; set; }
        public string AssetTypeName { get; set; }
        public string AssetTypeDescription { get; set; }
        public int FirmwareID { get; set; }
    }
}
