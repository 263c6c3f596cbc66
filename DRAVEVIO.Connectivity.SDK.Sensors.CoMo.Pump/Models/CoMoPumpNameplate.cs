namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    /// <summary>
    /// Plain data holder. The DE, NDE and third bearing groups each have a number plus Bsf, Bpfo
    /// and Bpfi values.
    /// </summary>
    public class CoMoPumpNameplate
    {
        public PumpType Type { get; set; }
        public string Model { get; set; }
        public SpeedControlType MotorSpeedControl { get; set; }
        public float Voltage { get; set; }
        public float Speed { get; set; }
        public float Frequency { get; set; }
        public float Current { get; set; }
        public float Power { get; set; }
        public byte NoOfBlades { get; set; }
        public PumpApplication PumpApplication { get; set; }
        public string DeBearingNumber { get; set; }
        public float DeBsf { get; set; }
        public float DeBpfo { get; set; }
        public float DeBpfi { get; set; }
        public string NdeBearingNumber { get; set; }
        public float NdeBsf { get; set; }
        public float NdeBpfo { get; set; }
        public float NdeBpfi { get; set; }
        public string BearingNumber3rd { get; set; }
        public float Bsf3rd { get; set; }
        public float Bpfo3rd { get; set; }
        public float Bpfi3rd { get; set; }
        public byte NoOfStages { get; set; }
        public ImpellerType ImpellerType { get; set; }
        public ushort ImpellerDiameter { get; set; }
        public FluidType FluidType { get; set; }
        public bool SolidContent { get; set; }
        public bool AbrasiveSolidContent { get; set; }
        public float SolidAverageDiameter { get; set; }
        public bool FiberContent { get; set; }
        public byte GasContent { get; set; }
        public float FluidWorkingTemperature { get; set; }
        public float FluidDensity { get; set; }
        public float FluidViscosity { get; set; }
        public byte MotorPumpSpeedReduction { get; set; }
        public float PumpTorqueNoLoad { get; set; }
        public int RatedPumpSpeed { get; set; }
        public float RatedPumpFlow { get; set; }
        public float RatedPumpDifferentialHead { get; set; }
        public float RatedPumpEfficiency { get; set; }
        public float RatedPumpAbsorbedPower { get; set; }
        public float RatedPumpNpshR3 { get; set; }
        public float MaxPressure { get; set; }
        public float MaxFluidTemp { get; set; }
        public float HeadPressure { get; set; }
        public ushort Crc { get; set; }
    }

    /// <summary>
    /// ReadMeasurementsProcessor fills FirmwareVersion from its own firmware step.
    /// </summary>
    public class CoMoPumpNameplateReadRequest
    {
        public string FirmwareVersion { get; set; }
    }

    public class CoMoPumpNameplateWriteRequest
    {
        public CoMoPumpNameplate NameplateModel { get; set; }
        public string FirmwareVersion { get; set; }
    }
}
