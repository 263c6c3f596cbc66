/*
 * Sorts a SensorType into one of two families with explicit switch lists. The lists share no
 * member, so a type belongs to at most one family. Every unlisted type, including any member added
 * later, yields false from both methods.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public static class SensorTypeExtensions
    {
        public static bool IsFromSmartSensorFamily(this SensorType sensorType)
        {
            switch(sensorType)
            {
                case SensorType.SmartSensor:
                case SensorType.Pump:
                case SensorType.GenericMachine:
                    return true;
                default:
                    return false;
            }
        }
        public static bool IsFromCoMoFamily(this SensorType sensorType)
        {
            switch (sensorType)
            {
                case SensorType.CoMoBase:
                case SensorType.CoMoLight:
                case SensorType.CoMoOG:
                    return true;
                default:
                    return false;
            }
        }
    }

}
