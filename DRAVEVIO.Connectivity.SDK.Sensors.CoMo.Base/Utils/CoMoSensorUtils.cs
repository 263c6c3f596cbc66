/*
 * Gathers helpers for the CoMo sensor code: a 16-bit CRC checksum and its check, an uppercase hex
 * MD5 digest, a 2-bit sequence counter, byte sizes of raw-data replies, and validation of raw-data
 * request parameters. Validation builds arrays of (validator, value) pairs from request parts that
 * may be null and passes them to ValidateAllParameters. That method treats any missing value as
 * valid and runs the matching range or allowed-value check on the rest. The size helpers likewise
 * count only sensors whose sample count is set.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils
{
    internal static class CoMoSensorUtils
    {
        public static ushort ComputeChecksum(byte[] data)
        {
            // CRC state starts at 0xFFFF, and bits are fed least significant first against the
            // reflected polynomial 0x8408, the usual CRC-16/X-25 layout before the final
            // complement.
            var crc = 0xFFFF;
            int bitIndex;
            int dataBits;
            // data must not be null. An empty array returns 0, the same value the loop path would
            // give, since complementing 0xFFFF leaves 0 in the low 16 bits.
            if (data.Length == 0)
            {
                return 0;
            }
            foreach (var data_byte in data)
            {
                bitIndex = 0;
                dataBits = (0xFF & data_byte);
                while (bitIndex < 8)
                {
                    // Divide step: when the low bits of the state and the data differ, shift and
                    // xor in the polynomial; otherwise just shift.
                    if ((((crc & 1) ^ (dataBits & 1)) != 0))
                    {
                        crc = ((crc >> 1) ^ 0x8408);
                    }
                    else
                    {
                        crc >>= 1;
                    }
                    bitIndex++;
                    dataBits >>= 1;
                }
            }
            // The complement is taken on an int, so the upper bits become ones; the final mask
            // removes them.
            crc = ~crc;
            var invertedCrc = crc;
            // Swaps the two low bytes: if the complement ends in 0x1234, the shift gives low bits
            // 0x3400, the or adds 0x12, and the mask yields 0x3412.
            crc = (crc << 8) | ((invertedCrc >> 8) & 0xFF);
            return (ushort)(crc & 0xFFFF);
        }

        public static bool ValidateChecksum(byte[] bytes, ushort expectedChecksum)
        {
            // The expected value must be in the same swapped byte order that ComputeChecksum
            // returns.
            return ComputeChecksum(bytes) == expectedChecksum;
        }

        public static string CalculateMd5Hash(string input)
        {
            // Encodes the input as UTF-8, hashes it and writes each of the 16 digest bytes as two
            // uppercase hex digits, giving a 32-character string.
            var hasher = MD5.Create();
            var inputBytes = Encoding.UTF8.GetBytes(input);
            var hash = hasher.ComputeHash(inputBytes);
            var sb = new StringBuilder();
            for (var i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Increments the sequence number. First 2 bits in sequence number/ack control are always 0.
        /// </summary>
        /// <param name="currentSequenceNumber">The number to increment.</param>
        public static void IncrementSequenceNumber(ref int currentSequenceNumber)
        {
            // 2 bits, so always wrap around to 0 - 3.
            currentSequenceNumber = (currentSequenceNumber + 1) % 4;
        }

        /// <summary>
        /// Gets the simultaneous raw data size.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The simultaneous raw data size.</returns>
        public static int GetSimultaneousRawDataSize(CoMoRawDataSimultaneousRequest request)
        {
            // Each sensor that has a sample count adds sampleCount times its bytes per sample,
            // plus 32; a null request or sub-request adds 0. Example: 100 accelerometer samples at
            // 6 bytes each give 632, no magnetometer gives 0, and 50 ADC samples at 2 bytes each
            // give 132, for 764 in total.
            var aSize = (int)(request?.AccelerometerRequest?.SampleCount * 6).GetValueOrDefault()
                        + ((int)((request?.AccelerometerRequest?.SampleCount).HasValue ? 32 : 0));
            var mSize = (int)(request?.MagnetometerRequest?.SampleCount * 6).GetValueOrDefault()
                        + ((int)((request?.MagnetometerRequest?.SampleCount).HasValue ? 32 : 0));
            var adcSize = (int)(request?.ADCRequest?.SampleCount * 2).GetValueOrDefault()
                        + ((int)((request?.ADCRequest?.SampleCount).HasValue ? 32 : 0));

            return aSize + mSize + adcSize;
        }

        /// <summary>
        /// Gets the accelerometer raw data size.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Accelerometer raw data size.</returns>
        public static int GetAccelerometerRawDataSize(CoMoRawDataAccRequest request)
        {
            // A null request or unset count means no accelerometer data, so the size is 0;
            // otherwise 1000 samples give 1000 * 6 + 32 = 6032 bytes.
            if (request == null || !request.SampleCount.HasValue)
            {
                return 0;
            }

            // length in bytes * samples + util 32 byte
            return ((int)request.SampleCount.Value * 6) + 32;
        }

        /// <summary>
        /// Validates the raw data parameters.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>If simple parameters are valid or not.</returns>
        public static bool ValidateRawDataRequestParameters(CoMoRawDataRequest request)
        {
            // Both parts must pass. A null request makes every checked value null, so it validates
            // as true.
            return ValidateSimultaneousRequestParameters(request?.SimultaneousRequest)
                   && ValidateAccelerometer2RequestParameters(request?.Accelerometer2Request);
        }

        /// <summary>
        /// Gets the manufacturer identifier bytes.
        /// </summary>
        /// <param name="manufacturerData">A manufacturer data.</param>
        public static string GetManufacturerId(byte[] manufacturerData)
        {
            // Takes at most the first two bytes; a null input stays null through the ?. chain
            // before formatting.
            var manufacturerBytes = manufacturerData?.Take(2).ToArray();
            return StringUtils.ByteArrayToString(manufacturerBytes);
        }

        private static bool ValidateAccelerometer2RequestParameters(CoMoRawDataAccRequest request)
        {
            // Each pair holds a check and the value it applies to; a missing request or field
            // gives a null value, which is skipped.
            var validationList = new (Func<float, bool> validator, float? checkedValue)[]
            {
                (validator: ValidateAccelerometerSamplingRate, checkedValue: request?.SamplingRate),
                (validator: ValidateAccelerometerSampleCount, checkedValue: request?.SampleCount),
                (validator: ValidateAccelerometerRange, checkedValue: request?.Range)
            };

            return ValidateAllParameters(validationList);
        }

        private static bool ValidateSimultaneousRequestParameters(CoMoRawDataSimultaneousRequest request)
        {
            var validationList = new (Func<float, bool> validator, float? checkedValue)[]
            {
                (ValidateAccelerometerSamplingRate, request?.AccelerometerRequest?.SamplingRate),
                (validator: ValidateAccelerometerSampleCount, checkedValue: request?.AccelerometerRequest?.SampleCount),
                (validator: ValidateAccelerometerRange, checkedValue: request?.AccelerometerRequest?.Range),
                (validator: ValidateMagnetometerSamplingRate, checkedValue: request?.MagnetometerRequest?.SamplingRate),
                (validator: ValidateMagnetometerSampleCount, checkedValue: request?.MagnetometerRequest?.SampleCount),
                (validator: ValidateMagnetometerRange, checkedValue: request?.MagnetometerRequest?.Range),
                (validator: ValidateADCSamplingRate, checkedValue: request?.ADCRequest?.SamplingRate),
                (validator: ValidateADCSampleCount, checkedValue: request?.ADCRequest?.SampleCount),
                (validator: ValidateADCBoost, checkedValue: request?.ADCRequest?.Boost),
                (validator: ValidateADCChannels, checkedValue: request?.ADCRequest?.Channels),
                (validator: ValidateADCDither, checkedValue: request?.ADCRequest?.Dither),
                (validator: ValidateADCGain, checkedValue: request?.ADCRequest?.Gain),
                (validator: ValidateADCPreDiv, checkedValue: request?.ADCRequest?.PreDiv),
                (validator: ValidateADCSNR, checkedValue: request?.ADCRequest?.SNR),
                (validator: ValidateStreamStartTime, checkedValue: request?.HwSyncBatteryReadRequest?.StartTime),
                (validator: ValidateStreamHwSync, checkedValue: request?.HwSyncBatteryReadRequest?.HwSync),
                (validator: ValidateStreamBatteryRead, checkedValue: request?.HwSyncBatteryReadRequest?.BatteryRead)
            };

            return ValidateAllParameters(validationList);
        }

        /// <summary>
        /// All stops at the first failing pair; null values count as valid, and an empty list
        /// returns true.
        /// </summary>
        private static bool ValidateAllParameters(params (Func<float, bool> validator, float? checkedValue)[] validatonPairs)
        {
            return validatonPairs.All(p => (p.checkedValue == null) || p.validator(p.checkedValue.Value));
        }

        #region Accelerometer Parameter Validaters

        private static bool ValidateAccelerometerSamplingRate(float samplingRate)
        {
            // Membership is an exact float comparison, so a rate must match one listed value
            // exactly: 12.5 passes but 12.4 fails.
            var validValues = new[] { 12.5f, 26f, 52f, 104f, 208f, 416f, 833f, 1660f, 3330f, 6660f };
            return validValues.Contains(samplingRate);
        }

        private static bool ValidateAccelerometerSampleCount(float sampleCount)
        {
            // Inclusive bounds: 0 and 8192 both pass.
            return (sampleCount >= 0) && (sampleCount <= 8192);
        }

        private static bool ValidateAccelerometerRange(float range)
        {
            var validValues = new[] { 2f, 4f, 8f, 16f };
            return validValues.Contains(range);
        }

        #endregion Accelerometer Parameter Validaters

        #region Magnetometer Parameter Validaters

        private static bool ValidateMagnetometerSamplingRate(float samplingRate)
        {
            // Only these discrete magnetometer rates are accepted, compared exactly as floats.
            var validValues = new[] { 0.625f, 1.25f, 2.5f, 5f, 10f, 20f, 40f, 80f, 155f, 300f, 560f, 1000f };
            return validValues.Contains(samplingRate);
        }

        private static bool ValidateMagnetometerSampleCount(float sampleCount)
        {
            // Inclusive bounds of 0 to 4096, half the accelerometer limit.
            return (sampleCount >= 0) && (sampleCount <= 4096);
        }

        private static bool ValidateMagnetometerRange(float range)
        {
            var validValues = new[] { 4f, 8f, 12f, 16f };
            return validValues.Contains(range);
        }

        #endregion Magnetometer Parameter Validaters

        #region ADC Parameter Validaters

        private static bool ValidateADCSamplingRate(float samplingRate)
        {
            // The int literals 256 and 4096 convert implicitly, so the array is float[] and the
            // lookup compares floats.
            var validValues = new[] { 32f, 64f, 128f, 256, 512f, 1024f, 2048f, 4096 };
            return validValues.Contains(samplingRate);
        }

        private static bool ValidateADCSampleCount(float sampleCount)
        {
            return (sampleCount >= 0) && (sampleCount <= 8192);
        }

        private static bool ValidateADCBoost(float boost)
        {
            // Accepts 0 through 3 inclusive; the dither and pre-divider checks below use the same
            // range.
            return (boost >= 0) && (boost <= 3);
        }

        private static bool ValidateADCChannels(float channels)
        {
            // Channels accepts only values from 0 to 1 inclusive.
            return (channels >= 0) && (channels <= 1);
        }

        private static bool ValidateADCDither(float dither)
        {
            return (dither >= 0) && (dither <= 3);
        }

        private static bool ValidateADCGain(float gain)
        {
            // Gain accepts 0 through 5 inclusive.
            return (gain >= 0) && (gain <= 5);
        }

        private static bool ValidateADCPreDiv(float preDiv)
        {
            return (preDiv >= 0) && (preDiv <= 3);
        }

        private static bool ValidateADCSNR(float snr)
        {
            // SNR accepts exactly 0 or 2, so 1 is rejected.
            return (snr == 0) || (snr == 2);
        }

        #endregion ADC Parameter Validaters

        #region HwSyncBatteryRead Parameter Validaters

        private static bool ValidateStreamStartTime(float startTime)
        {
            // Start time accepts 0 to 60000 inclusive.
            return (startTime >= 0) && (startTime <= 60000);
        }

        private static bool ValidateStreamHwSync(float hwSync)
        {
            // Treated as a flag: only 0 or 1 pass, as with the battery-read check below.
            return (hwSync == 0) || (hwSync == 1);
        }

        private static bool ValidateStreamBatteryRead(float batteryRead)
        {
            return (batteryRead == 0) || (batteryRead == 1);
        }

        #endregion HwSyncBatteryRead Parameter Validaters
    }
}
