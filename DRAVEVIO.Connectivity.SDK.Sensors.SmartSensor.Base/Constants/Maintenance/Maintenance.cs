namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Maintenance
{
    /// <summary>
    /// These are bit indices, tested as (flags &gt;&gt; position) &amp; 1, so
    /// MicrophoneErrorPosition 4 tests 0x10. The axis group and the fault group reuse indices 0 to
    /// 2, so a position means nothing without knowing which byte it applies to.
    /// </summary>
    internal class Maintenance
    {
        /// <summary>
        /// Is X threshold overflow
        /// </summary>
        internal const byte MagnetometerXPosition = 0;
        /// <summary>
        /// Is Y threshold overflow
        /// </summary>
        internal const byte MagnetometerYPosition = 1;
        /// <summary>
        /// Is Z threshold overflow
        /// </summary>
        internal const byte MagnetometerZPosition = 2;
        /// <summary>
        /// Is there a hardware failure present? 0 bit is magnetometer fault flag
        /// </summary>
        internal const byte MagnetometerErrorPosition = 0;
        /// <summary>
        /// Is there a hardware failure present? 1 bit is accelerometer fault flag
        /// </summary>
        internal const byte AccelerometerErrorPosition = 1;
        /// <summary>
        /// Is there a hardware failure present? 2 bit is BMC fault flag
        /// </summary>
        internal const byte TemperatureBmcErrorPosition = 2;
        /// <summary>
        /// Is there a hardware failure present? 3 bit is SI fault flag
        /// </summary>
        internal const byte TemperatureSiErrorPosition = 3;
        /// <summary>
        /// Is there a hardware failure present? 4 bit is MICS fault flag
        /// </summary>
        internal const byte MicrophoneErrorPosition = 4;
    }
}



namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Maintenance
{
    /// <summary>
    /// These are the type values of the SensorTest maintenance command. Getting an existing test
    /// and running a new one differ only in 0x00 versus 0x01.
    /// </summary>
    internal class SensorTestType
    {
        internal const byte GetExistingSelfTest = 0x00;
        internal const byte GetNewSelfTest = 0x01;
        internal const byte SelfTestResult = 0x02;
        internal const byte GetDamageReport = 0x03;
        internal const byte DamageReport = 0x04;
    }
}
