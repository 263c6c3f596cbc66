namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    /// <summary>
    /// Device-status flags first, then one self-test failure flag per axis; null means not
    /// reported.
    /// </summary>
    public class MagnetometerSelfTestHealthModel
    {
        // Magnetometer test section
        // Magnetometer get device status
        public bool? commError { get; set; } // required
        public bool? deviceNotFound { get; set; } // required

        // Magnetometer self test status, xAxis
        public bool? xAxisSTFail { get; set; } // required

        // Magnetometer self test status, yAxis
        public bool? yAxisSTFail { get; set; } // required

        // Magnetometer self test status, zAxis
        public bool? zAxisSTFail { get; set; } // required
    }
}
