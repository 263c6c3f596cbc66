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
    /// Bundles a firmware with its measurement types, features and properties; each child carries
    /// its own FirmwareID, which nothing here checks against this one.
    /// </summary>
    public class FirmwareDetailsResponse
    {
        public int FirmwareID { get; set; }
        public string FirmwarePath { get; set; }
        public IList<FirmwareMeasurementTypeResponse> MeasurementTypes { get; set; }
        public IList<FirmwareSensorFeatureResponse> SensorFeatures { get; set; }
        public IList<FirmwarePropertyResponse> FirmwareProperties { get; set; }
        public string FirmwareVersion { get; set; }
        public SensorType SensorType { get; set; }
    }
}
