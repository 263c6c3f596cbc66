/*
 * Builds nameplate parameters for the Gearing sensor type. It takes the base builder's list and
 * then limits the input length of two gearing fields.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class NameplateModelBuilderGearing : NameplateModelBuilderBase
    {
        public NameplateModelBuilderGearing(ILocalization localization, PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils) : base(SensorTypeKey.Gearing, localization, packageDropRepository, measurementUnitUtils) { }

        public override async Task<IEnumerable<NameplateModel>> BuildSensorNameplateParametersAsync(NameplateData nameplate, string firmwareVersion)
        {
            var mandatoryParameters = await base.BuildSensorNameplateParametersAsync(nameplate, firmwareVersion);
            // Sets limits by key on the list returned from the base: 5 characters for nominal
            // speed and 32 for part number. The same list is returned, so these limits are part of
            // its result.
            SetMaxInputLength(mandatoryParameters, "Gearing_NominalSpeed", 5);
            SetMaxInputLength(mandatoryParameters, "Gearing_PartNumber", 32);
            return mandatoryParameters;
        }
    }
}
