using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models
{
    public class CoMoMotorTrendData
    {
        /// <summary>
        /// This is a raw uint timestamp, not a System.DateTime.
        /// </summary>
        public uint DateTime { get; set; }
        public AxisData AccRmsVelocity { get; set; }
        public AxisData Current { get; set; }
        public AxisData PeakToPeak { get; set; }
        public float SkinTemperature { get; set; }
        public float LineFrequency { get; set; }
        public float LineQuality { get; set; }
        public float Speed { get; set; }
        public float SpeedQuality { get; set; }
        public float Load { get; set; }
        public ushort BrokenRotorIndex { get; set; }
        public ushort EccentricityIndex { get; set; }
        public MotorIntermediateVibrationKpi VibrationKpi { get; set; }
        /// <summary>
        /// The byte-array KPIs are kept as raw bytes without decoding.
        /// </summary>
        public byte[] MagneticFluxKpi { get; set; }
        public int[] TimeIndexData { get; set; }
        public byte DataHealth { get; set; }
        public ushort CrcField { get; set; }

        /// <summary>
        /// NB values are per axis as AxisData. WB and HF values are single floats.
        /// </summary>
        public class MotorIntermediateVibrationKpi
        {
            public AxisData RmsVelNB { get; set; }
            public float RmsVelWB { get; set; }
            public AxisData RmsAccelerationNB { get; set; }
            public float RmsAccelerationWB { get; set; }
            public float RmsAccelerationHF { get; set; }
            public AxisData RmsDisplacementNB { get; set; }
            public float RmsDisplacementWB { get; set; }
            public AxisData P2PAccelerationNB { get; set; }
            public float P2PAccelerationWB { get; set; }
            public AxisData CrestFactorAccelerationNB { get; set; }
            public float CrestFactorAccelerationWB { get; set; }
            public AxisData KurtosisAccelerationNB { get; set; }
            public float KurtosisAccelerationWB { get; set; }
            public AxisData FormFactorAccelerationNB { get; set; }
            public float FormFactorAccelerationWB { get; set; }
            public AxisData SkewenessAccelerationNB { get; set; }
            public float SkewenessAccelerationWB { get; set; }
            public float EarlySpdKpi1 { get; set; }
            public float EarlySpdKpi2 { get; set; }
            public float EarlySpdKpi3 { get; set; }
            public byte[] TimeDomainAnalysis1 { get; set; }
            public byte[] TimeDomainAnalysis2 { get; set; }
            public byte[] TimeDomainAnalysis3 { get; set; }
            public float VectorSumof3VibrationAplitudeNB { get; set; }
            public float VectorSumof3VibrationDirectionNB { get; set; }
            public byte[] SpeedDomainKpi { get; set; }
            public byte[] LineFrequencyKpi { get; set; }
            public byte[] RotorBarPassKpi { get; set; }
            public byte[] BrokenRotorBarKpi { get; set; }
            public byte[] BearingKpi { get; set; }
            public byte[] DynamicEccentricityKpi { get; set; }
        }
    }
}
