/*
 * Microphone statistics: float RMS and mean, integer max and min, and a list of SNR floats with no
 * fixed length.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.SmartSensor
{
    public class MicrophoneResultModel
    {
        public float rms { get; set; }
        public float mean { get; set; }
        public int max { get; set; }
        public int min { get; set; }
        public IList<float> snrs { get; set; }
    }
}
