using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    /// <summary>
    /// One trend record. DateTime is a raw uint, not System.DateTime, so callers must convert it
    /// themselves.
    /// </summary>
    public class CoMoPumpTrendData
    {
        public uint DateTime { get; set; }
        public AxisData AccRmsVelocity { get; set; }
        public AxisData Current { get; set; }
        public AxisData PeakToPeak { get; set; }
        /// <summary>
        /// Bearing uses AxisData&lt;byte&gt;, unlike the other axis fields.
        /// </summary>
        public AxisData<byte> Bearing { get; set; }
        public AxisData VelocityRmsNB { get; set; }
        public float VelocityRmsWB { get; set; }
        public float SkinTemperature { get; set; }
        public float RunningSpeed { get; set; }
        public float BladeProb { get; set; }
        public float FlowTurbulence { get; set; }
        public float Looseness { get; set; }
        public float Misalignment { get; set; }
        public float Cavitation { get; set; }
        public float Unbalance { get; set; }
        public float Clogging { get; set; }
        public PumpIntermediateVibrationKpi VibrationKpi { get; set; }
        public int[] TimeIndexData { get; set; }
        public byte DataHealth { get; set; }
        public ushort CrcField { get; set; }

        /// <summary>
        /// This is a nested type, so outside code refers to it as
        /// CoMoPumpTrendData.PumpIntermediateVibrationKpi.
        /// </summary>
        public class PumpIntermediateVibrationKpi
        {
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
            /// <summary>
            /// The byte arrays are kept as raw blocks and are not decoded by this model.
            /// </summary>
            public byte[] TimeDomainAnalysis1 { get; set; }
            public byte[] TimeDomainAnalysis2 { get; set; }
            public byte[] TimeDomainAnalysis3 { get; set; }
            public float VectorSumof3VibrationAplitudeNB { get; set; }
            public float VectorSumof3VibrationDirectionNB { get; set; }
            public byte[] SpeedHarmonicsVelocityKpi { get; set; }
            public byte[] SpeedHarmonicsAccelerationKpi { get; set; }
            public byte[] BearingKpi { get; set; }
        }
    }

    /// <summary>
    /// Collects the results of every step of a pump measurement read. A step that does not succeed
    /// leaves its field at its default.
    /// </summary>
    public class CoMoPumpMeasurementsResponse
    {
        public string FirmwareVersion { get; set; }
        public float BatteryVoltage { get; set; }
        public CoMoPumpNameplate Nameplate { get; set; }
        /// <summary>
        /// This can be a lazy Concat chain when an on-demand trend was appended, so each
        /// enumeration walks it again.
        /// </summary>
        public System.Collections.Generic.IEnumerable<CoMoPumpTrendData> Trends { get; set; }
        public CoMoBatteryMonitoringMatrix BatteryMatrixConfiguration { get; set; }
    }
}
