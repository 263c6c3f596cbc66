namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests
{
    /// <summary>
    /// Returned by ReadNameplate and taken by WriteNameplate.
    /// </summary>
    public class MSRNameplateRequest
    {
        public int ConfigurationProfileId { get; set; }

        /// <summary>
        /// Initialised so a newly built request never has a null Machine.
        /// </summary>
        public MSRMachine Machine { get; set; } = new MSRMachine();
    }

    /// <summary>
    /// Values are sent as given. Nothing here checks their ranges.
    /// </summary>
    public class MSRMachine
    {
        public int AssetId { get; set; }

        public float Voltage { get; set; }

        public float Current { get; set; }

        public float Speed { get; set; }

        public float PowerFact { get; set; }

        public float Power { get; set; }

        public float LineFrequency { get; set; }

        public string ShaftRotationType { get; set; }

        public string MotorType { get; set; }

        public string MotorClass { get; set; }

        public string DSBearing { get; set; }

        public string NDSBearing { get; set; }

        public string DSManufacturer { get; set; }

        public string NDSManufacturer { get; set; }

        public string MotorLoad { get; set; }
    }
}
