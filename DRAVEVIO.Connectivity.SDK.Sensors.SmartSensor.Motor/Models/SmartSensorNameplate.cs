namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    /// <summary>
    /// Defines a smart sensor nameplate.
    /// </summary>
    public class SmartSensorNameplate
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SmartSensorNameplate()
        {
            // All three motor configurations exist from construction on, so a new nameplate never
            // holds a null MotorConfig1, MotorConfig2 or MotorConfig3 unless a caller assigns one.
            MotorConfig1 = new SmartSensorMotorConfig();
            MotorConfig2 = new SmartSensorMotorConfig();
            MotorConfig3 = new SmartSensorMotorConfig();
        }

        /// <summary>
        /// Gets or sets the CRC.
        /// </summary>
        public ushort Crc { get; set; }

        /// <summary>
        /// Gets or sets the ConfigOpt.
        /// </summary>
        public byte ConfigOpt { get; set; }

        /// <summary>
        /// Gets or sets the Editable.
        /// </summary>
        public byte Editable { get; set; }

        /// <summary>
        /// Gets or sets the motor type.
        /// </summary>
        public MotorType MotorType { get; set; }

        /// <summary>
        /// Gets or sets the selected motor configuration
        /// </summary>
        public byte SelectedMotorConfig { get; set; }

        /// <summary>
        /// Gets or sets the retrofit.
        /// </summary>
        public byte Retrofit { get; set; }

        /// <summary>
        /// Gets or sets the DS bearing.
        /// </summary>
        public string DsBearing { get; set; }

        /// <summary>
        /// Gets or sets the motor name.
        /// </summary>
        public string MotorName { get; set; }

        /// <summary>
        /// Gets or sets the NDS bearing.
        /// </summary>
        public string NdsBearing { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the DS BPFO.
        /// </summary>
        public float DsBpfo { get; set; }

        /// <summary>
        /// Gets or sets the DS BPFI.
        /// </summary>
        public float DsBpfi { get; set; }

        /// <summary>
        /// Gets or sets the DS BSF.
        /// </summary>
        public float DsBsf { get; set; }

        /// <summary>
        /// Gets or sets the NDS BPFO.
        /// </summary>
        public float NdsBpfo { get; set; }

        /// <summary>
        /// Gets or sets the NDS BPFI.
        /// </summary>
        public float NdsBpfi { get; set; }

        /// <summary>
        /// Gets or sets the NDS BSF.
        /// </summary>
        public float NdsBsf { get; set; }

        /// <summary>
        /// Gets or sets the motor config 1.
        /// </summary>
        public SmartSensorMotorConfig MotorConfig1 { get; set; }

        /// <summary>
        /// Gets or sets the motor config 2.
        /// </summary>
        public SmartSensorMotorConfig MotorConfig2 { get; set; }

        /// <summary>
        /// Gets or sets the motor config 3.
        /// </summary>
        public SmartSensorMotorConfig MotorConfig3 { get; set; }

        /// <summary>
        /// Internal and false on a new instance. Only code in this assembly can set it.
        /// </summary>
        internal bool NoNameplateSet { get; set; }
    }
}
