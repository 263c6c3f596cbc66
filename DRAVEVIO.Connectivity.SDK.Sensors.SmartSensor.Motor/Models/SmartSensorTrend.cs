namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    /// <summary>
    /// Defines a smart sensor trend.
    /// </summary>
    public class SmartSensorTrend
    {
        /// <summary>
        /// Gets or sets the timestamp in seconds.
        /// </summary>
        public long TimestampSeconds { get; set; }

        /// <summary>
        /// Gets or sets the acceleration X.
        /// </summary>
        public float AccelerationX { get; set; }

        /// <summary>
        /// Gets or sets the acceleration Y.
        /// </summary>
        public float AccelerationY { get; set; }

        /// <summary>
        /// Gets or sets the acceleration Z.
        /// </summary>
        public float AccelerationZ { get; set; }

        /// <summary>
        /// Gets or sets the skin temperature.
        /// </summary>
        public float SkinTemperature { get; set; }

        /// <summary>
        /// Gets or sets the line frequency.
        /// </summary>
        public float LineFrequency { get; set; }

        /// <summary>
        /// Gets or sets the running speed.
        /// </summary>
        public float RunningSpeed { get; set; }

        /// <summary>
        /// Gets or sets the speed closeness.
        /// </summary>
        public bool SpeedCloseness { get; set; }

        /// <summary>
        /// Gets or sets the speed quality.
        /// </summary>
        public byte SpeedQuality { get; set; }

        /// <summary>
        /// Gets or sets the speed direction.
        /// </summary>
        public bool SpeedDirection { get; set; }

        /// <summary>
        /// Gets or sets the broken rotor KPI.
        /// </summary>
        public ushort BrokenRotor { get; set; }

        /// <summary>
        /// Gets or sets the eccentricity KPI.
        /// </summary>
        public ushort Eccentricity { get; set; }

        /// <summary>
        /// Gets or sets the current X.
        /// </summary>
        public float CurrentX { get; set; }

        /// <summary>
        /// Gets or sets the current Y.
        /// </summary>
        public float CurrentY { get; set; }

        /// <summary>
        /// Gets or sets the current Z.
        /// </summary>
        public float CurrentZ { get; set; }

        /// <summary>
        /// Gets or sets the peak-2-peak X.
        /// </summary>
        public float Peak2PeakX { get; set; }

        /// <summary>
        /// Gets or sets the peak-2-peak Y.
        /// </summary>
        public float Peak2PeakY { get; set; }

        /// <summary>
        /// Gets or sets the peak-2-peak Z.
        /// </summary>
        public float Peak2PeakZ { get; set; }

        /// <summary>
        /// Gets or sets the time index data.
        /// </summary>
        public int[] TimeIndexData { get; set; }

        /// <summary>
        /// Gets or sets the KPI Harmonics X1.
        /// </summary>
        public byte KPIHarmonicsX1 { get; set; }

        /// <summary>
        /// Gets or sets the KPI Harmonics X2.
        /// </summary>
        public byte KPIHarmonicsX2 { get; set; }

        /// <summary>
        /// Gets or sets the KPI Harmonics X3.
        /// </summary>
        public byte KPIHarmonicsX3 { get; set; }

        /// <summary>
        /// Gets or sets the KPI Harmonics X4.
        /// </summary>
        public byte KPIHarmonicsX4 { get; set; }

        /// <summary>
        /// Gets or sets the KPI Harmonics X5.
        /// </summary>
        public byte KPIHarmonicsX5 { get; set; }

        /// <summary>
        /// Gets or sets the KPI Harmonics Y1.
        /// </summary>
        public byte KPIHarmonicsY1 { get; set; }

        /// <summary>
        /// Gets or sets the KPI Harmonics Y2.
        /// </summary>
        public byte KPIHarmonicsY2 { get; set; }

        /// <summary>
        /// Gets or sets the KPI Harmonics Y3.
        /// </summary>
        public byte KPIHarmonicsY3 { get; set; }

        /// <summary>
        /// Gets or sets the KPI Harmonics Y4.
        /// </summary>
        public byte KPIHarmonicsY4 { get; set; }

        /// <summary>
        /// Gets or sets the KPI Harmonics Y5.
        /// </summary>
        public byte KPIHarmonicsY5 { get; set; }

        /// <summary>
        /// Gets or sets the KPI Harmonics Z1.
        /// </summary>
        public byte KPIHarmonicsZ1 { get; set; }

        /// <summary>
        /// Gets or sets the KPI Harmonics Z2.
        /// </summary>
        public byte KPIHarmonicsZ2 { get; set; }

        /// <summary>
        /// Gets or sets the KPI Harmonics Z3.
        /// </summary>
        public byte KPIHarmonicsZ3 { get; set; }

        /// <summary>
        /// Gets or sets the KPI Harmonics Z4.
        /// </summary>
        public byte KPIHarmonicsZ4 { get; set; }

        /// <summary>
        /// Gets or sets the KPI Harmonics Z5.
        /// </summary>
        public byte KPIHarmonicsZ5 { get; set; }

        /// <summary>
        /// Gets or sets the amplitude at FS.
        /// </summary>
        public ushort AmplitudeFs { get; set; }

        /// <summary>
        /// Gets or sets the brownout counter.
        /// </summary>
        public byte BrownOutCounter { get; set; }

        /// <summary>
        /// Gets or sets the full state voltage.
        /// </summary>
        public ushort FullStateVoltage { get; set; }

        /// <summary>
        /// Gets or sets the zero state voltage.
        /// </summary>
        public ushort ZeroStateVoltage { get; set; }

        /// <summary>
        /// Gets or sets the CRC.
        /// </summary>
        public ushort Crc { get; set; }

        /// <summary>
        /// FW x.7 only: Gets or sets the health.
        /// </summary>
        public short Health { get; set; }

        /// <summary>
        /// FW x.7 only: Gets or sets the operating slip.
        /// </summary>
        public float OperatingSlip { get; set; }

        /// <summary>
        /// FW x.7 only: Gets or sets the input power.
        /// </summary>
        public float InputPower { get; set; }

        /// <summary>
        /// FW x.7 only: Gets or sets the overload.
        /// </summary>
        public float Overload { get; set; }

        /// <summary>
        /// FW x.7 only: Does the object have the extended KPI?
        /// </summary>
        public bool HasExtendedKPI { get; set; }

        /// <summary>
        /// FW x.7 only: Gets or sets the CRC copy.
        /// </summary>
        public ushort CrcCopy { get; set; }
    }
}
