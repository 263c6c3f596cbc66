using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class EditAssetRequest
    {
        /// <summary>
        /// Used by serializers; UpdatedOn stays default(DateTime) here.
        /// </summary>
        public EditAssetRequest()
        {
        }

        /// <summary>
        /// Copies only the firmware version and property values. Name, plant and location stay
        /// null. A null asset gives a null firmware version, and a null property list leaves
        /// AssetProperties null rather than empty.
        /// </summary>
        public EditAssetRequest(AssetExtendedResponse asset, IEnumerable<AssetPropertyResponse> assetProperties = null)
        {
            UpdatedOn = DateTime.UtcNow;
            FirmwareVersion = asset?.FirmwareVersion;
            AssetProperties = assetProperties?
                .Select(p => new AssetPropertyValueRequest { AssetPropertyType = p.AssetPropertyType, AssetPropertyValue = p.AssetPropertyValue })
                .ToList();
        }

        /// <summary>
        /// Rename-only request, stamped with the current UTC time.
        /// </summary>
        public EditAssetRequest(string assetName)
        {
            AssetName = assetName;
            UpdatedOn = DateTime.UtcNow;
        }

        /// <summary>
        /// Wraps the single property in a one-element array to reuse the list overload.
        /// </summary>
        public EditAssetRequest(AssetExtendedResponse asset, AssetPropertyResponse assetProperty)
            : this(asset, new[] { assetProperty })
        {
        }

        public string AssetName { get; set; }
        public string SerialNumber { get; set; }
        public string Description { get; set; }
        public int? PlantID { get; set; }
        public string PlantUniqueID { get; set; }
        public bool? IsFavourite { get; set; }
        public string FirmwareVersion { get; set; }
        public string LocationLatitude { get; set; }
        public string LocationLongitude { get; set; }
        public IList<AssetPropertyValueRequest> AssetProperties { get; set; }
        public DateTime UpdatedOn { get; set; }
        public IList<int> ConfigurationProfileIDs { get; set; }
    }
}
