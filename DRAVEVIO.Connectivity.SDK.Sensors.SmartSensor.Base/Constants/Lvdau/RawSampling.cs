/*
 * Immutable sampling descriptions for each raw sensor stream, exposed as static instances whose
 * RawFrameId equals the matching FrameRawId constant.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Lvdau
{
    internal class RawSampling
    {
        internal RawSampling(byte rawFrameId, short sampling, short samplesPerFrame, short bytesPerSample)
        {
            RawFrameId = rawFrameId;
            Sampling = sampling;
            SamplesPerFrame = samplesPerFrame;
            BytesPerSample = bytesPerSample;
        }

        internal byte RawFrameId { get; }
        internal short Sampling { get; }
        internal short SamplesPerFrame { get; }
        internal short BytesPerSample { get; }

        /// <summary>
        /// The arguments are frame id, sampling, samples per frame and bytes per sample;
        /// magnetometer and accelerometer have identical figures and differ only by frame id.
        /// </summary>
        internal static readonly RawSampling Microphone = new RawSampling(1, 4096, 4, 4);
        internal static readonly RawSampling Magnetometer = new RawSampling(2, 1024, 2, 6);
        internal static readonly RawSampling Accelerometer = new RawSampling(3, 1024, 2, 6);
        internal static readonly RawSampling TemperatureSensor = new RawSampling(4, 4, 4, 2);
        internal static readonly RawSampling BatteryVoltage = new RawSampling(5, 1, 4, 4);
    }
}
