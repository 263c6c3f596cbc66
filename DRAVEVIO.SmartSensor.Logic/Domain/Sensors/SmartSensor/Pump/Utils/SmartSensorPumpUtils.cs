/*
 * Gives the pump sensor its own utility type, which adds no members to the shared smart-sensor
 * utilities and keeps all of their behaviour.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Utils
{
	public class SmartSensorPumpUtils : SmartSensorUtils
	{
		public SmartSensorPumpUtils()
		{
		}
	}
}
