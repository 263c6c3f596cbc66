/*
 * Validates motor nameplates for CoMo motor sensors by reusing the smart-sensor nameplate
 * validator with a given sensor type; it adds no behaviour of its own.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Utils
{
    public class NameplateValidatorCoMoMotor : NameplateValidatorSmartSensor
    {
        /// <summary>
        /// The sensor type comes first here but is passed last to the base constructor, so callers
        /// must use this order, not the base order.
        /// </summary>
        public NameplateValidatorCoMoMotor(
            SensorType sensorType,
            ILocalization localization,
            MeasurementUnitUtils measurementUnitUtils
        ) : base(localization, measurementUnitUtils, sensorType)
        {
        }
    }
}
