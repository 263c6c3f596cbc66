/*
 * Builds nameplate data for MachSenseR sensors by reusing the smart-sensor builder and then
 * adjusting two of its properties. After the base class builds the updated data, the DS and NDS
 * manufacturer entries are overwritten with the SecondaryValue of the nameplate models whose type
 * matches the corresponding DS or NDS bearing. The base builder is constructed with the MachSenseR
 * sensor type key.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Utils
{
    public class NameplateModelBuilderMsr : NameplateModelBuilderSmartSensor
    {
        public NameplateModelBuilderMsr(ILocalization localization, PackageDropRepository packageDropRepository, Logic.Utils.MeasurementUnitUtils measurementUnitUtils)
            : base(SensorTypeKey.MachSenseR, localization, packageDropRepository, measurementUnitUtils)
        {
        }

        public override NameplateData BuildUpdatedNameplateDataForSensor(NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels)
        {
            NameplateData result = base.BuildUpdatedNameplateDataForSensor(nameplate, nameplateModels);

            // Runs after the base build, so these values replace anything the base put into the
            // two manufacturer properties.
            UpdateManufacturerProperty(result, "Nameplate_DS_Manufacturer", "Nameplate_DSBearing", nameplateModels);
            UpdateManufacturerProperty(result, "Nameplate_NDS_Manufacturer", "Nameplate_NDSBearing", nameplateModels);

            return result;
        }

        private void UpdateManufacturerProperty(NameplateData nameplateData, string manufacturerType, string bearingType, IEnumerable<NameplateModel> nameplateModels)
        {
            // If the data holds no property of this type, nothing changes and no error is raised.
            AssetPropertyResponse manufacturerProperty = nameplateData.FirstOrDefault(p => p.AssetPropertyType.Equals(manufacturerType));
            if (manufacturerProperty != null)
            {
                // If the property exists but no model has the bearing type, the value becomes null
                // rather than keeping what the base set.
                manufacturerProperty.AssetPropertyValue = nameplateModels.FirstOrDefault(p => p.PropertyType.Equals(bearingType))?.SecondaryValue;
            }
        }
    }
}
