namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// A damage record of the sensor.
    /// </summary>
    public class SmartSensorDamageRecord
    {
        /// <summary>
        /// The RMS of X axis.
        /// </summary>
        public float AccRmsX { get; set; }

        /// <summary>
        /// The RMS of Y axis.
        /// </summary>
        public float AccRmsY { get; set; }

        /// <summary>
        /// The RMS of Z axis.
        /// </summary>
        public float AccRmsZ { get; set; }

        /// <summary>
        /// The timestamp when the damage is recorded.
        /// </summary>
        public int TimestampSeconds { get; set; }

        /// <summary>
        /// A constructor of <see cref="SmartSensorDamageRecord"/>.
        /// </summary>
        /// <param name="accRmsX"> RMS of X axis. </param>
        /// <param name="accRmsY"> RMS of Y axis. </param>
        /// <param name="accRmsZ"> RMS of Z axis. </param>
        /// <param name="timestampSeconds"> The timestamp when the damage is recorded. </param> 
        public SmartSensorDamageRecord(float accRmsX, float accRmsY, float accRmsZ, int timestampSeconds)
        {
            // Values are stored without checks. The setters are public, so a record can still
            // change after construction.
            AccRmsX = accRmsX;
            AccRmsY = accRmsY;
            AccRmsZ = accRmsZ;
            TimestampSeconds = timestampSeconds;
        }
    }
}
