/*
 * Keeps assets in local SQLite tables, with their properties, measurements, sensor, sensor
 * features and sensor property values in separate tables. Child rows point to their asset through
 * AssetUniqueId, and sensor children point to their sensor through SensorId. PutAfterCleanAsync
 * replaces the whole store and then reports the change. GetShrunkAssetsAsync returns light assets
 * that carry only the sensor and its features. LoadAssetDetailAsync later fills in properties,
 * measurements and sensor on such an object. Conversions between response models and rows use the
 * maps in AssetMapProfile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Converters;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class AssetRepository : SqlCascadeRepository<AssetExtendedResponse, AssetDb>
    {
        #region Overriding

        /// <summary>
        /// Hook for the base repository that supplies the maps for every model and row pair this
        /// repository handles.
        /// </summary>
        protected override Profile ProvideMapProfile()
        {
            return new AssetMapProfile();
        }

        /// <summary>
        /// Replaces the stored assets with exactly the given list. Rows from earlier loads are
        /// removed in every related table, not only the asset table.
        /// </summary>
        public override async Task PutAfterCleanAsync(IEnumerable<AssetExtendedResponse> items)
        {
            await InvokeQueryAsync(connection =>
            {
                // All six tables are cleared inside the same query callback as the inserts, so no
                // child rows of assets missing from the new list are left behind.
                connection.DeleteAll<AssetDb>();
                connection.DeleteAll<AssetPropertyResponseDb>();
                connection.DeleteAll<AssetMeasurementResponseDb>();
                connection.DeleteAll<SensorDetailsResponseDb>();
                connection.DeleteAll<SensorFeatureValueRequestDb>();
                connection.DeleteAll<SensorPropertyValueResponseDb>();

                var assetsDb = MapUtils.Map<AssetDb>(items);
                foreach (var item in assetsDb)
                {
                    // The asset is inserted before its children, and each child copies the asset's
                    // UniqueID as its link before its own insert.
                    connection.Insert(item);

                    item.AssetProperties?.Foreach(p =>
                    {
                        p.AssetUniqueId = item.UniqueID;
                        connection.Insert(p);
                    });

                    item.Measurements?.Foreach(p =>
                    {
                        p.AssetUniqueId = item.UniqueID;
                        connection.Insert(p);
                    });

                    if (item.Sensor != null)
                    {
                        item.Sensor.AssetUniqueId = item.UniqueID;
                        // Features and property values are linked by the sensor's Id, which is
                        // read after the sensor has been inserted.
                        connection.Insert(item.Sensor);

                        item.Sensor?.Features?.Foreach(p =>
                        {
                            p.SensorId = item.Sensor.Id;
                            connection.Insert(p);
                        });

                        item.Sensor?.Properties?.Foreach(p =>
                        {
                            p.SensorId = item.Sensor.Id;
                            connection.Insert(p);
                        });
                    }
                }
            });

            // Events go out only after the query has finished: first Clear, then Initialize with
            // the caller's items, so listeners drop their old set before receiving the new one.
            DispatchModifyEvent(RepositoryModifyAction.Clear);
            DispatchModifyEvent(RepositoryModifyAction.Initialize, items);
        }

        #endregion

        /// <summary>
        /// Returns the organization's non-deleted assets without properties or measurements. The
        /// full sensor and feature tables are read once and joined in memory. For example, an asset
        /// with UniqueID "A" gets the first sensor whose AssetUniqueId is "A", plus every feature
        /// whose SensorId equals that sensor's Id.
        /// </summary>
        public async Task<IList<AssetExtendedResponse>> GetShrunkAssetsAsync(int? organizationId)
        {
            IEnumerable<AssetExtendedResponse> result = null;

            await InvokeQueryAsync(connection =>
            {
                var assets = connection.Table<AssetDb>().Where(p => p.OrganizationID == organizationId && !p.IsDeleted).ToList();
                var sensors = connection.Table<SensorDetailsResponseDb>().ToList();
                var sensorFeatures = connection.Table<SensorFeatureValueRequestDb>().ToList();
                assets.Foreach(p =>
                {
                    p.Sensor = sensors.FirstOrDefault(s => s.AssetUniqueId == p.UniqueID);
                    if (p.Sensor != null)
                        p.Sensor.Features = sensorFeatures.Where(f => f.SensorId == p.Sensor.Id).ToList();
                });
                result = MapUtils.Map<AssetExtendedResponse>(assets);
            });

            // The result is assigned inside the callback, so it is read only after the awaited
            // query completes.
            return result.ToList();
        }

        /// <summary>
        /// Fills a light asset in place. The object is mapped to a row, its related rows are read
        /// recursively through GetChildren, and only properties, measurements and sensor are copied
        /// back onto the caller's object.
        /// </summary>
        public async Task LoadAssetDetailAsync(AssetExtendedResponse shrunkAsset)
        {
            await InvokeQueryAsync(connection =>
            {
                var assetDb = MapUtils.Map<AssetDb>(shrunkAsset);
                connection.GetChildren(assetDb, true);
                var asset = MapUtils.Map<AssetExtendedResponse>(assetDb);
                shrunkAsset.AssetProperties = asset.AssetProperties;
                shrunkAsset.Measurements = asset.Measurements;
                shrunkAsset.Sensor = asset.Sensor;
            });
        }

        /// <summary>
        /// Reuses the light load and returns the DeviceID of each returned asset.
        /// </summary>
        public async Task<IEnumerable<string>> GetSensorIdentifiersAsync(int? organizationId)
        {
            var assets = await GetShrunkAssetsAsync(organizationId);
            return assets?.Select(a => a.DeviceID);
        }

        public async Task<AssetExtendedResponse> GetAssetByIdAsync(int? assetId)
        {
            AssetExtendedResponse result = null;

            await InvokeQueryAsync(connection =>
            {
                // If several non-deleted rows share the AssetID, the first one listed wins.
                var asset = connection.Table<AssetDb>().Where(p => p.AssetID == assetId && !p.IsDeleted).ToList().FirstOrDefault();
                result = MapUtils.Map<AssetExtendedResponse>(asset);
            });

            return result;
        }

        public async Task<AssetExtendedResponse> GetAssetBySensorIdentifierAsync(string sensorIdentifier)
        {
            AssetExtendedResponse result = null;

            await InvokeQueryAsync(connection =>
            {
                // The sensor identifier is matched against the asset's DeviceID; when several
                // assets match, the first one is returned.
                var assets = connection.Table<AssetDb>().Where(p => p.DeviceID.Equals(sensorIdentifier) && !p.IsDeleted).ToList();
                var asset = assets.FirstOrDefault();
                result = MapUtils.Map<AssetExtendedResponse>(asset);
            });

            return result;
        }

        /// <summary>
        /// Changes only the Subscription of a sensor row that already exists with the same
        /// SensorIdentifier. If there is no such row, nothing is written, and no modify event is
        /// sent in either case.
        /// </summary>
        public async Task SaveSensorSubscriptionAsync(SensorDetailsResponse sensor)
        {
            await InvokeQueryAsync(connection =>
            {
                var sensorFromDB = connection.Find<SensorDetailsResponseDb>(p => p.SensorIdentifier == sensor.SensorIdentifier);
                if (sensorFromDB != null)
                {
                    sensorFromDB.Subscription = MapUtils.Map<SensorDetailsResponseDb>(sensor).Subscription;
                    connection.Update(sensorFromDB);
                }
            });
        }
    }

    /// <summary>
    /// Feature values pass through SensorFeatureValueConverter in both directions; the other pairs
    /// use two-way maps built by CreateMapExt.
    /// </summary>
    internal class AssetMapProfile : Profile
    {
        public AssetMapProfile()
        {
            CreateMap<SensorFeatureValueRequest, SensorFeatureValueRequestDb>().CreateMapExt()
                .ConvertUsing(new SensorFeatureValueConverter());

            CreateMap<SensorFeatureValueRequestDb, SensorFeatureValueRequest>().CreateMapExt()
                .ConvertUsing(new SensorFeatureValueConverter());

            CreateMap<SensorPropertyValueResponse, SensorPropertyValueResponseDb>().CreateMapExt(reverseMap: true);
            CreateMap<AssetExtendedResponse, AssetDb>().CreateMapExt(reverseMap: true);
            CreateMap<AssetPropertyResponse, AssetPropertyResponseDb>().CreateMapExt(reverseMap: true);
            CreateMap<AssetPropertyResponse, AssetPropertyResponseDb>().CreateMapExt(reverseMap: true);
            CreateMap<AssetMeasurementResponse, AssetMeasurementResponseDb>().CreateMapExt(reverseMap: true);
            CreateMap<SensorDetailsResponse, SensorDetailsResponseDb>().CreateMapExt(reverseMap: true);
        }
    }
}
