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
    /// MeasurementsResponse and FirmwareMeasurementTypeResponse declare these same fields
    /// separately; changing one class does not change the others.
    /// </summary>
    public class MeasurementType
    {
        public int MeasurementTypeID { get; set; }
        public string MeasurementTypeCode { get; set; }
        public string MeasurementTypeName { get; set; }
        public int MeasurementTypePrecision { get; set; }
        public MeasurementUnitGroup MeasurementUnitGroup { get; set; }
        public int MeasurementTypeSequenceNo { get; set; }
        public bool IsCumulative { get; set; }
    }
}
