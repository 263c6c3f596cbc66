namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.CoMo
{
    public class SensorCoMoSelfTestValueModel
    {
        public uint? time { get; set; } // UnixTime UTC time without timezone offset
        /// <summary>
        /// Byte lengths in these comments are not enforced; callers must check them.
        /// </summary>
        public byte[] bleMACAddr { get; set; } // byte(6)
        public byte[] bleName { get; set; } // byte(11) const “CoMoXSSSSSS”
        public byte[] wirelessHARTMACAddr { get; set; } // byte(8)
        public byte[] slNum { get; set; } // byte(8)
        public CoMoSensorSelfTestDataModel sensorSelfTestData { get; set; } // required
        /// <summary>
        /// Non-nullable, so it stays zero when absent from the input.
        /// </summary>
        public ushort crc { get; set; } // required because determines message version

    }
}
