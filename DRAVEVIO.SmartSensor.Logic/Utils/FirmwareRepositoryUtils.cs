/*
 * Reads firmware and sensor-type metadata from local database repositories, resolving each
 * repository from DependencyManager on every call. GetMeasurementsTemplateAsync finds the firmware
 * record for a sensor type and version. It then filters the record's measurement types by
 * configuration profile, enabled and visible flags, and asset type, and maps the survivors to
 * AssetMeasurementResponse objects. GetSupportedConfigProfilesAsync keeps the sensor type's
 * visible profiles that FirmwareUtils.IsFwNewerOrEquals accepts for the given version.
 * Null-conditional chains mean unknown firmware or missing collections yield null rather than an
 * empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class FirmwareRepositoryUtils
    {
        public static async Task<FirmwareDetailsResponse> GetFirmwareDetailsAsync(SensorType sensorType, string firmwareVersion)
        {
            var firmwareDetailsRepository = DependencyManager.Resolve<FirmwareDetailsRepository>();
            // The match needs both the sensor type and the exact version string, and the
            // repository result is returned unchanged, including null.
            var firmware = await firmwareDetailsRepository.FindAsync(f => f.SensorType == sensorType && f.FirmwareVersion == firmwareVersion);
            return firmware;
        }

        public static async Task<List<AssetMeasurementResponse>> GetMeasurementsTemplateAsync(
            string firmwareVersion,
            SensorTypeKey sensorTypeKey,
            IList<ConfigurationProfile> configurationProfiles)
        {
            var firmwareDetailsRepository = DependencyManager.Resolve<FirmwareDetailsRepository>();

            var fw = await firmwareDetailsRepository.FindAsync(f => f.SensorType == sensorTypeKey.SensorType && f.FirmwareVersion == firmwareVersion);

            // A measurement type passes the profile check when the caller's list is null, or the
            // type has no profiles, or any of its profiles matches a caller profile, where a
            // caller profile with a null id matches everything. For example, caller profiles [3]
            // keep a type with profiles [2,3] and drop one with [2]. An empty caller list drops
            // every type that has profiles.
            var template = fw
                ?.MeasurementTypes
                ?.Where(mt => (configurationProfiles == null || mt.ConfigurationProfiles == null ||
                    mt.ConfigurationProfiles.Any(mtcp => configurationProfiles.Any(cp => cp.ConfigurationProfileId == null || cp.ConfigurationProfileId == mtcp.ConfigurationProfileId)))
                        && mt.IsEnabled && mt.IsVisible && mt.AssetTypeID == sensorTypeKey.AssetType)
                ?.Select(m => new AssetMeasurementResponse()
                {
                    IsVisible = m.IsVisible,
                    IsCumulative = m.IsCumulative,
                    IsEditable = m.IsEditable,
                    IsHealthParameter = m.IsHealthParameter,
                    MeasurementTypeID = m.MeasurementTypeID,
                    MeasurementTypeName = m.MeasurementTypeName,
                    MeasurementTypeCode = m.MeasurementTypeCode,
                    MeasurementTypeUnitGroupID = m.MeasurementUnitGroup?.MeasurementUnitGroupID,
                    MeasurementTypeUnitGroupName = m.MeasurementUnitGroup?.MeasurementUnitGroupName,
                    MeasurementTypePrecision = m.MeasurementTypePrecision,
                    MeasurementTypeSequenceNo = m.MeasurementTypeSequenceNo,
                })?
                .ToList();
            // This is null when no firmware was found or it has no measurement types; otherwise it
            // is a list that may be empty.
            return template;
        }

        public static async Task<IEnumerable<ConfigurationProfile>> GetSupportedConfigProfilesAsync(string fwVersion, SensorType sensorType)
        {
            var packageDropRepository = DependencyManager.Resolve<PackageDropRepository>();
            var type = await packageDropRepository.GetSensorTypeAsync(sensorType);
            // Both Where filters are lazy, so the firmware comparison runs only when the caller
            // enumerates the result.
            var configurationProfiles = type?.ConfigurationProfiles?.Where(p => p.IsVisible);
            var availableConfigurationProfiles = configurationProfiles?.Where(p => FirmwareUtils.IsFwNewerOrEquals(fwVersion, p.MinimumFirmwareVersion, sensorType));

            return availableConfigurationProfiles;
        }
    }
}
