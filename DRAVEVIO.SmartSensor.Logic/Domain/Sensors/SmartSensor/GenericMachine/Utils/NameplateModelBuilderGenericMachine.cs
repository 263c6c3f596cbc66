/*
 * Gives the shared nameplate model builder the generic-machine sensor type key. All building,
 * localization, package-drop lookup and unit handling are done by NameplateModelBuilderBase.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.GenericMachine.Utils
{
    public class NameplateModelBuilderGenericMachine : NameplateModelBuilderBase
    {

        /// <summary>
        /// The only behaviour added here is fixing the sensor type passed to the base.
        /// </summary>
        public NameplateModelBuilderGenericMachine(ILocalization localization,
            PackageDropRepository packageDropRepository,
            MeasurementUnitUtils measurementUnitUtils) : base(SensorTypeKey.GenericMachine, localization, packageDropRepository, measurementUnitUtils)
        {
        }

    }
}
