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
    /// Lookup lists returned together; each is a separate property and any may be null if the
    /// producer leaves it unset.
    /// </summary>
    public class PackageDrop
    {
        public List<PackageDropAssetType> AssetTypes { get; set; }
        public List<IndustryType> IndustryTypes { get; set; }
        public List<Manufacturer> Manufacturers { get; set; }
        public List<ShaftHeight> ShaftHeights { get; set; }
        public List<Bearing> Bearings { get; set; }
        public List<ConfigurationValue> Configurations { get; set; }
        public List<SensorTypeResponse> SensorTypes { get; set; }
        public List<Country> Countries { get; set; }
        /// <summary>
        /// Each entry lists the versions a firmware is compatible with, per sensor type.
        /// </summary>
        public List<PackageDropFirmwareUpgradeResponse> FirmwareUpgradeCompatibility { get; set; }
    }
}
