namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    /// <summary>
    /// Motor type available
    /// </summary>
    public enum MotorType {
        /// <summary>
        /// Induction motors.
        /// </summary>
        Induction = 0,
        /// <summary>
        /// Synchronous motors.
        /// </summary>
        Synchronous = 2,
    };
}
