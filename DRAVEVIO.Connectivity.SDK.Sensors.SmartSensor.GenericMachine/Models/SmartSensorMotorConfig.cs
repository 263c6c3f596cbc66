/*
 * Settable holder for six motor values as floats, with no validation and defaults of zero.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models
{
    public class SmartSensorMotorConfig
    {
        public float Current { get; set; }
        public float LineFrequency { get; set; }
        public float Power { get; set; }
        public float PowerFactor { get; set; }
        public float Speed { get; set; }
        public float Voltage { get; set; }
    }
}
