/*
 * Maps between AssetExtendedResponse and EditAssetRequest. The forward direction builds a new
 * request from the response and its property list. The reverse direction patches an existing
 * response in place: it always sets the update time, copies only the request fields that are
 * non-null, and changes property values only for property types the response already holds. The
 * destination must therefore be an existing object, because it is written to directly.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using AutoMapper;
namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    internal class EditAssetRequestConverter :
        ITypeConverter<AssetExtendedResponse, EditAssetRequest>,
        ITypeConverter<EditAssetRequest, AssetExtendedResponse>
    {
        /// <summary>
        /// Method for converting from AssetExtended to editAsset request
        /// The response contains properties list
        /// </summary>
        public EditAssetRequest Convert(AssetExtendedResponse source, EditAssetRequest destination,
            ResolutionContext context)
        {
            // The response is passed both whole and as its separate AssetProperties list, to the
            // request constructor.
            return new EditAssetRequest(source, source.AssetProperties);
        }

        /// <summary>
        /// Method for converting from editAsset request to AssetExtended
        /// The request contains properties list
        /// </summary>
        public AssetExtendedResponse Convert(EditAssetRequest source, AssetExtendedResponse destination,
            ResolutionContext context)
        {
            // Set unconditionally, before any of the null-guarded copies; a null destination would
            // throw here.
            destination.LastUpdatedOn = source.UpdatedOn;

            // A null in the request means "leave unchanged", so this mapping cannot clear a field
            // to null.
            if (source.AssetName != null)
            {
                destination.AssetName = source.AssetName;
            }

            if (source.SerialNumber != null)
            {
                destination.SerialNumber = source.SerialNumber;
            }

            if (source.Description != null)
            {
                destination.Description = source.Description;
            }

            if (source.PlantID != null)
            {
                // Inside the null check, GetValueOrDefault always yields the supplied value.
                destination.PlantID = source.PlantID.GetValueOrDefault();
            }

            if (source.PlantUniqueID != null)
            {
                destination.PlantUniqueID = source.PlantUniqueID;
            }

            if (source.IsFavourite != null)
            {
                destination.IsFavorite = source.IsFavourite.GetValueOrDefault();
            }

            if (source.FirmwareVersion != null)
            {
                destination.FirmwareVersion = source.FirmwareVersion;
            }

            if (source.LocationLatitude != null)
            {
                destination.LocationLatitude = source.LocationLatitude;
            }

            if (source.LocationLongitude != null)
            {
                destination.LocationLongitude = source.LocationLongitude;
            }

            // Only properties already on the destination are updated. Request properties whose
            // type has no match are dropped, and when several share a type, the first one wins.
            if (destination.AssetProperties != null)
            {
                foreach (AssetPropertyResponse property in destination.AssetProperties)
                {
                    var assetProperty =
                        source.AssetProperties?.FirstOrDefault(q => q.AssetPropertyType == property.AssetPropertyType);
                    string value = assetProperty?.AssetPropertyValue?.ToString();
                    // An empty or missing value in the request keeps the existing property value.
                    if (!string.IsNullOrEmpty(value))
                    {
                        property.AssetPropertyValue = value;
                    }
                }
            }

            return destination;
        }
    }
}
