using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration defining the different types of Sensor.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SensorType
    {
        /// <summary>
        /// Type of sensor that measures vibration data on motor applications.
        /// </summary>
        SmartSensorMotor = 1,

        /// <summary>
        /// Type of sensor that measures vibration data on pump applications.
        /// </summary>
        SmartSensorPump = 2,

        /// <summary>
        /// Type of sensor that measures vibration data on bearing applications.
        /// </summary>
        SmartSensorBearing = 3,

        /// <summary>
        /// Type of sensor that measures ambient data.
        /// </summary>
        AmbientSensor = 4,

        /// <summary>
        /// Type of sensor that measures acoustic data using a microphone.
        /// </summary>
        CoMoSensorMotor = 5,

        /// <summary>
        /// Type of sensor that uses the sensor's accelerometers to measure acoustic data using a virtual microphone.
        /// </summary>
        MachSenseR = 6,

        /// <summary>
        /// Type of sensor that uses the sensor's accelerometers to measure vibration data in an ACS880 drive.
        /// </summary>
        EcmDrive = 7,

        /// <summary>
        /// Type of sensor for use in generic machinery, and is multi-purpose by default.
        /// </summary>
        GenericMachine = 8,

        /// <summary>
        /// Type of sensor that measures acoustic data using a microphone.
        /// </summary>
        CoMoSensorLight = 9,

        /// <summary>
        /// Type of sensor that measures acoustic data using a microphone.
        /// </summary>
        CoMoSensorOG = 10,

        /// <summary>
        /// Type of sensor that measures vibration data on a CVSM115 application.
        /// </summary>
        SALT = 13
    }
}
