/*
 * Keeps one package drop in the local SQL store and answers lookups against it: asset types and
 * their properties, event subtypes, sensor types, configuration profiles, firmware replacement
 * compatibility and app configuration flags. PutAfterCleanAsync empties the four package drop
 * tables, writes the new drop with its child rows, and then raises a clear event followed by an
 * initialize event. Each read runs inside an InvokeQueryAsync callback that assigns a captured
 * local, and the method returns that local after the await. The sensor type and firmware lookups
 * read only the first PackageDropDb row and filter the mapped PackageDrop in memory, so they
 * assume one stored drop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses.Dtos;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class PackageDropRepository : SqlCascadeRepository<PackageDrop, PackageDropDb>
    {
        protected override Profile ProvideMapProfile()
        {
            return new PackageDropMapProfile();
        }

        public override async Task PutAfterCleanAsync(PackageDrop item)
        {
            await InvokeQueryAsync(
                connection =>
                {
                    // All four tables are emptied before anything is inserted, so rows from an
                    // earlier drop are not mixed with rows from this one.
                    connection.DeleteAll<PackageDropDb>();
                    connection.DeleteAll<PackageDropAssetTypeDb>();
                    connection.DeleteAll<PackageDropAssetPropertyDb>();
                    connection.DeleteAll<ConfigurationValueDb>();

                    var dbItem = item.Map<PackageDropDb>();
                    connection.Insert(dbItem);

                    // Children are inserted after the parent so that dbItem.Id, read after its
                    // Insert, can be copied into each asset type and configuration row.
                    dbItem.AssetTypes?.Foreach(p =>
                    {
                        p.PackageDropId = dbItem.Id;
                        connection.Insert(p);

                        // Asset properties are tied to their asset type through AssetTypeID, not
                        // through the package drop id.
                        p.AssetProperties?.Foreach(p2 =>
                        {
                            p2.AssetTypeID = p.AssetTypeID;
                            connection.Insert(p2);
                        });
                    });

                    dbItem.Configurations?.Foreach(p =>
                    {
                        p.PackageDropId = dbItem.Id;
                        connection.Insert(p);
                    });
                }, nameof(PutAfterCleanAsync));

            // Listeners get Clear before Initialize, so they can drop old state and then load the
            // new item.
            DispatchModifyEvent(RepositoryModifyAction.Clear);
            DispatchModifyEvent(RepositoryModifyAction.Initialize, item);
        }

        public async Task<IEnumerable<PackageDropAssetProperty>> GetEnabledAssetPropertiesAsync(AssetTypeId assetTypeId)
        {
            // This stays null if the callback never assigns it.
            IEnumerable<PackageDropAssetProperty> result = null;

            await InvokeQueryAsync(connection =>
            {
                // Only rows that match the asset type and have IsEnabled set are returned, mapped
                // to the model type.
                var assetTypes = connection.Table<PackageDropAssetPropertyDb>()
                    .Where(p => p.AssetTypeID == (int)assetTypeId && p.IsEnabled);
                if (assetTypes != null)
                {
                    result = assetTypes.Map<PackageDropAssetProperty>();
                }
            }, nameof(GetEnabledAssetPropertiesAsync));

            return result;
        }

        public async Task<IEnumerable<EventLogSubTypeResponse>> GetEventSubTypesAsync(AssetTypeId assetTypeId,
            EventLogType eventLogType)
        {
            List<EventLogSubTypeResponse> result = null;

            await InvokeQueryAsync(connection =>
            {
                // An unknown asset type returns null. Otherwise the row is mapped to the model so
                // that its EventLogSubTypes dictionary, keyed by event type, can be read.
                var assetType = connection.Table<PackageDropAssetTypeDb>().FirstOrDefault(p => p.AssetTypeID == (int)assetTypeId);
                if (assetType == null)
                {
                    return;
                }

                var db = assetType.Map<PackageDropAssetType>();

                // When the event type has no entry, TryGetValue already leaves result at its
                // default. The explicit null makes it clear that callers get null and not an empty
                // list.
                if (!db.EventLogSubTypes.TryGetValue(eventLogType, out result))
                {
                    result = null;
                }
            }, nameof(GetEventSubTypesAsync));
            return result;
        }

        public async Task<string> GetAssetTypeNameAsync(AssetTypeId assetTypeId)
        {
            string assetTypeName = null;

            await InvokeQueryAsync(connection =>
            {
                assetTypeName = connection.Table<PackageDropAssetTypeDb>().FirstOrDefault(p => p.AssetTypeID == (int)assetTypeId)?.AssetTypeName;
            }, nameof(GetAssetTypeNameAsync));

            return assetTypeName;
        }

        public async Task<bool> IsAppConfigurationEnabledAsync(AppConfigKey type)
        {
            var value = await GetAppConfigurationValueAsync(type);
            try
            {
                // A missing value is null, and Convert.ToBoolean turns null into false. The text
                // "True" or "false" parses without regard to case. Text such as "yes" throws, and
                // the catch turns that into false.
                return Convert.ToBoolean(value);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<List<SensorTypeResponse>> GetSensorTypesAsync(AssetTypeId assetTypeId)
        {
            List<SensorTypeResponse> sensorTypes = null;

            await InvokeQueryAsync(connection =>
            {
                // This keeps only sensor types that have at least one configuration profile for
                // the asset type. It returns null when no drop is stored.
                sensorTypes = connection.Table<PackageDropDb>().FirstOrDefault()?.Map<PackageDrop>()?.SensorTypes
                    ?.Where(s => s.ConfigurationProfiles.Any(c => c.AssetTypeId == assetTypeId)).ToList();
            }, nameof(GetSensorTypesAsync));

            return sensorTypes;
        }

        public async Task<SensorTypeResponse> GetSensorTypeAsync(SensorType sensorTypeId)
        {
            SensorTypeResponse sensorType = null;

            await InvokeQueryAsync(connection =>
            {
                sensorType = connection.Table<PackageDropDb>().FirstOrDefault()?.Map<PackageDrop>()?.SensorTypes
                    ?.FirstOrDefault(p => p.SensorTypeId == sensorTypeId);
            }, nameof(GetSensorTypeAsync));

            return sensorType;
        }

        public async Task<IEnumerable<ConfigurationProfile>> GetConfigurationProfilesAsync(SensorTypeKey sensorTypeKey)
        {
            var sensorType = await GetSensorTypeAsync(sensorTypeKey.SensorType);
            // The result is a lazy filter over the sensor type's profiles for the key's asset
            // type. It is null when the sensor type is not found.
            return sensorType?.ConfigurationProfiles?.Where(p => p.AssetTypeId == sensorTypeKey.AssetType);
        }

        public async Task<ConfigurationProfile> GetConfigurationProfileAsync(SensorTypeKey sensorTypeKey)
        {
            var profiles = await GetConfigurationProfilesAsync(sensorTypeKey);
            // This returns the first profile that matches both the sensor type and the asset type,
            // or null.
            return profiles?.FirstOrDefault();
        }

        public async Task<string> GetMinSupportedReplaceFwVersionAsync(SensorType oldSensorTypeId, string oldFirmware, SensorType newSensorTypeId)
        {
            string minimumSupportedFwVersion = null;

            await InvokeQueryAsync(connection =>
            {
                // For example, with an old sensor type A on firmware "1.2" and a new type B: the
                // code finds A's entry whose FirmwareVersion equals "1.2" exactly, then B's entry
                // in that entry's CompatibilityList, and returns B's FirmwareVersion. It returns
                // null if any step finds nothing.
                minimumSupportedFwVersion = connection.Table<PackageDropDb>().FirstOrDefault()?.Map<PackageDrop>()?.FirmwareUpgradeCompatibility
                    ?.Where(p => p.SensorTypeID == oldSensorTypeId)?.FirstOrDefault(p => p.FirmwareVersion == oldFirmware)?.
                        CompatibilityList?.FirstOrDefault(p => p.SensorTypeID == newSensorTypeId)?.FirmwareVersion;
            }, nameof(GetMinSupportedReplaceFwVersionAsync));

            return minimumSupportedFwVersion;
        }

        private async Task<object> GetAppConfigurationValueAsync(AppConfigKey type)
        {
            object value = null;

            await InvokeQueryAsync(connection =>
            {
                // This returns the mapped Value of the first configuration row whose Type matches,
                // or null when there is no such row.
                value = connection.Table<ConfigurationValueDb>().FirstOrDefault(p => p.Type == type)?.Map<ConfigurationValue>()?.Value;
            }, nameof(GetAppConfigurationValueAsync));

            return value;
        }
    }

    /// <summary>
    /// This profile registers the mappings for the drop and its three child row types, which the
    /// Map calls above use in both directions.
    /// </summary>
    internal class PackageDropMapProfile : Profile
    {
        public PackageDropMapProfile()
        {
            this.CreateMapExt<PackageDrop, PackageDropDb>(true);
            this.CreateMapExt<PackageDropAssetType, PackageDropAssetTypeDb>(true);
            this.CreateMapExt<PackageDropAssetProperty, PackageDropAssetPropertyDb>(true);
            this.CreateMapExt<ConfigurationValue, ConfigurationValueDb>(true);
        }
    }
}
