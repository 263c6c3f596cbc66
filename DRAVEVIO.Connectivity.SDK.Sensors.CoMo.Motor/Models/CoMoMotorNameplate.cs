namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models
{
    /// <summary>
    /// Parsed nameplate. Three motor configurations are kept side by side, and SelectedMotorConfig
    /// is a raw byte.
    /// </summary>
    public class CoMoMotorNameplate
    {
        public string MotorName { get; set; }
        public string SerialNumber { get; set; }
        public byte Retrofit { get; set; }
        public byte Editable { get; set; }
        public byte SelectedMotorConfig { get; set; }
        public MotorType MotorType { get; set; }
        public CoMoMotorConfiguration MotorConfig1 { get; set; }
        public CoMoMotorConfiguration MotorConfig2 { get; set; }
        public CoMoMotorConfiguration MotorConfig3 { get; set; }
        public string DsBearing { get; set; }
        public float DsBpfo { get; set; }
        public float DsBpfi { get; set; }
        public float DsBsf { get; set; }
        public string NdsBearing { get; set; }
        public float NdsBpfo { get; set; }
        public float NdsBpfi { get; set; }
        public float NdsBsf { get; set; }
        /// <summary>
        /// Stored as read and not checked here.
        /// </summary>
        public ushort Crc { get; set; }
    }

    public class CoMoMotorConfiguration
    {
        public float Power { get; set; }
        public float LineFrequency { get; set; }
        public float Voltage { get; set; }
        public float Current { get; set; }
        public float Speed { get; set; }
        public float PowerFactor { get; set; }
    }
}
