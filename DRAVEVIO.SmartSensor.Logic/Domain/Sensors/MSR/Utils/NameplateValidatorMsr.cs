/*
 * Supplies the nameplate validator for MachSenseR sensors by passing the MachSenseR sensor type to
 * the smart-sensor validator. It adds no rules of its own, so all validation comes from the base
 * class.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using Plugin.Geolocator;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Utils
{
    public class NameplateValidatorMsr : NameplateValidatorSmartSensor
    {
        /// <summary>
        /// The base receives SensorType.MachSenseR here, whereas the builder and commissioning
        /// classes pass SensorTypeKey.
        /// </summary>
        public NameplateValidatorMsr(ILocalization localization, Logic.Utils.MeasurementUnitUtils measurementUnitUtils) :
            base(localization, measurementUnitUtils, SensorType.MachSenseR)
        {
        }
    }
}
