/*
 * Combines the smart sensor self-test parts: interface errors, magnetometer, accelerometer and
 * microphone results, two named temperature floats, and the raw microphone samples as a list of
 * integers.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.SmartSensor
{
    public class SensorSelfTestValueModel
    {
        public InterfaceErrorModel interfaceError { get; set; }
        public MagnetometerResultModel magnetometerResult { get; set; }
        public AccelerometerResultModel accelerometerResult { get; set; }
        public MicrophoneResultModel microphoneResult { get; set; }
        public float SI7055Temperature { get; set; }
        public float BMC150Temperature { get; set; }
        public IList<int> rawMicrophoneData { get; set; }
    }
}
