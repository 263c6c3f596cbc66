using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class AssetPropertyResponse
    {
        public string AssetPropertyType { get; set; }
        public string AssetPropertyName { get; set; }
        public string AssetPropertyValue { get; set; }
        public int AssetPropertyPrecision { get; set; }
        public MeasurementUnitGroup MeasurementUnitGroup { get; set; }

        /// <summary>
        /// Shallow copy via MemberwiseClone. Members of reference type, if any, stay shared between
        /// the copy and the original.
        /// </summary>
        public AssetPropertyResponse Clone()
        {
            return (AssetPropertyResponse)MemberwiseClone();
        }
    }
}
