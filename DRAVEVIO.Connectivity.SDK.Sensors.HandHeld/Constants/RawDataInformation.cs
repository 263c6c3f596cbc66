using System;
using System.Collections.Generic;

using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants {
    /// <summary>
    /// Sample size is in bytes, and the duration is measured in periods of the sampling frequency.
    /// </summary>
    internal static class RawDataInformation {
        private class RawDataInfo {
            public int SampleSize { get; set; }

            public int NumberOfChannels { get; set; }

            public int MeasurementDuration { get; set; }
        }

        private static readonly Dictionary<HandHeldRawDataType, RawDataInfo> _rawDataInfoSet = InitInfoSet();

        private static Dictionary<HandHeldRawDataType, RawDataInfo> InitInfoSet() {
            var rawDataInfoSet = new Dictionary<HandHeldRawDataType, RawDataInfo>() {
                { HandHeldRawDataType.HighendAccelerometerM1, new RawDataInfo() { SampleSize = 2, NumberOfChannels = 1, MeasurementDuration = 7 } },
                { HandHeldRawDataType.HighendAccelerometerM2, new RawDataInfo() { SampleSize = 2, NumberOfChannels = 1, MeasurementDuration = 7 } },
                { HandHeldRawDataType.MagnetometerM1M2, new RawDataInfo() { SampleSize = 2, NumberOfChannels = 6, MeasurementDuration = 7 } },
                { HandHeldRawDataType.LowendAccelerometerM1M2, new RawDataInfo() { SampleSize = 2, NumberOfChannels = 6, MeasurementDuration = 7 } },
                { HandHeldRawDataType.TachoM0, new RawDataInfo() { SampleSize = 2, NumberOfChannels = 1, MeasurementDuration = 7 } }
            };

            return rawDataInfoSet;
        }

        public static int GetSampleCount(HandHeldRawDataType type, float samplingFrequency) {
            // Types missing from the table, such as Velocity, throw KeyNotFoundException.
            var info = _rawDataInfoSet[type];

            var sampleCount = GetValidSampleCount(info, samplingFrequency);

            return sampleCount;
        }

        /// <summary>
        /// Takes the largest power of two not above duration × frequency and returns it in bytes.
        /// Example: 7 × 1000 Hz = 7000 gives 4096 samples, times 1 channel × 2 bytes = 8192. Below
        /// 1/7 Hz the result is 0.
        /// </summary>
        private static int GetValidSampleCount(RawDataInfo info, float samplingFrequency) {
            // The cast truncates, so 7 × 0.5 = 3.5 becomes 3 and yields 2 samples.
            var ideal = (int)(info.MeasurementDuration * samplingFrequency);

            int previous = 0;
            int index = 0;
            while (true) {
                int current = (int)Math.Pow(2, index);
                if (current > ideal) {
                    break;
                }
                
                previous = current;
                index++;
            }

            return previous * info.NumberOfChannels * info.SampleSize;
        }

    }
}
