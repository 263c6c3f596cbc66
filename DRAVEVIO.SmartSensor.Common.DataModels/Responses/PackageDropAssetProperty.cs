using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class PackageDropAssetProperty
    {
        public int AssetTypeID { get; set; }
        public string AssetPropertyDescription { get; set; }
        public int AssetPropertySequenceNr { get; set; }
        public bool IsMandatory { get; set; }
        public string AssetPropertyDataType { get; set; }
        public string AssetPropertyControlType { get; set; }
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Duplicates the name inside MeasurementUnitGroup; the two are set separately and can
        /// disagree.
        /// </summary>
        public string MeasurementUnitGroupName { get; set; }
        /// <summary>
        /// AvailableValues and SuggestedValues are separate lists and either may be null or empty.
        /// </summary>
        public List<AssetPropertyIdentifierValue> AvailableValues { get; set; }
        public string AssetPropertyType { get; set; }
        public string AssetPropertyName { get; set; }
        public MeasurementUnitGroup MeasurementUnitGroup { get; set; }
        public List<AssetPropertySuggestedValue> SuggestedValues { get; set; }
        public int AssetPropertyPrecision { get; set; }
        public List<string> AssetPropertyGroups { get; set; }
        /// <summary>
        /// Stored as text only; nothing in this type applies the expression to a value.
        /// </summary>
        public string ValidationExpression { get; set; }
        public string ValidationDescription { get; set; }
    }
}
