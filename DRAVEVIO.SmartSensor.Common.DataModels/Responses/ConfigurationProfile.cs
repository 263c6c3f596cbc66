using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class ConfigurationProfile
    {
        /// <summary>
        /// Nullable id, so a profile can exist without one; check HasValue before use.
        /// </summary>
        public int? ConfigurationProfileId { get; set; }
        public string ConfigurationProfileName { get; set; }
        public bool IsVisible { get; set; }
        public string MinimumFirmwareVersion { get; set; }
        public AssetTypeId AssetTypeId { get; set; }
        public string AssetTypeName { get; set; }
        public string AssetTypeDescription { get; set; }
        /// <summary>
        /// ConnectionData is untyped object; its shape is set by whoever fills it, and readers must
        /// cast or inspect it.
        /// </summary>
        public object ConnectionData { get; set; }
        public List<FirmwareMeasurementTypeResponse> MeasurementTypes { get; set; }
    }
}
