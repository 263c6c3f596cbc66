/*
 * Turns a block of time-domain acceleration samples into amplitude spectra. The acceleration path
 * subtracts the mean, applies a Hann window and passes the result to FFTCore for amplitudes. The
 * velocity path reuses that spectrum, integrates it through FFTCore using the bin spacing derived
 * from sample count and rate, multiplies it by a fixed factor and then zeroes bins outside a 10 to
 * 1000 Hz band. The only state is the FFTCore instance, which is created once per calculator and
 * shared by both paths.
 */
using System;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.RMSCalculation
{
    internal class FFTCalculator
    {
        private const float Calibration = 1.0f;
        private const float FFTScalingFactor = 9806.65f;
        private const float ScalingLowerLimit = 10.0f;
        private const float ScalingUpperLimit = 1000.0f;

        private readonly FFTCore _fftCore;

        public FFTCalculator()
        {
            _fftCore = new FFTCore();
        }

        /// <summary>
        /// Process a FFT on the acceleration data
        /// </summary>
        /// <returns>The results of FFT</returns>
        public float[] GetAccelerationSpectrum(float[] input)
        {
            // Subtracting the mean keeps a constant offset out of the spectrum, so [2, 4, 6]
            // becomes [-2, 0, 2]; an empty input throws here from Average.
            var inputWithoutDC = RemoveDCOffset(input);
            var hann = CalculateHann(inputWithoutDC);
            var result = _fftCore.CalculateFFTAmplitude(hann, Calibration);
            return result;

        }

        /// <summary>
        /// Process a FFT on the integrated velocity
        /// </summary> 
        /// <returns>The results of FFT</returns>
        public float[] GetVelocitySpectrum(float[] input, float sampleRate)
        {
            var length = input.Length;
            // Dividing an int by a float gives float division, so 4096 samples at 8192 Hz span 0.5
            // s, and deltaFreq is 2 Hz per bin.
            var timespan = length / sampleRate;
            var deltaFreq = 1 / timespan;

            var acceleration = GetAccelerationSpectrum(input);
            var velocity = _fftCore.IntegrateFFT(acceleration, deltaFreq);
            var velocityScaled = ScaleSpectrum(velocity, FFTScalingFactor);
            // The band filter runs last and zeroes bins in place in the scaled array, which is
            // then returned.
            FilterFFT(velocityScaled, length, sampleRate);
            return velocityScaled;
        }

        private float[] RemoveDCOffset(float[] input)
        {
            var avg = input.Average();
            return input.Select(p => p - avg).ToArray();
        }

        /// <summary>
        /// The Hann function is calculated as product of each data element in a sample and its corresponding value in the Hann window
        /// </summary>
        private float[] CalculateHann(float[] input) =>
            input.Select((p, i) => (float)(p * (0.5 * (1.0 - Math.Cos(2 * Math.PI * i / input.Length))))).ToArray();

        private float[] ScaleSpectrum(float[] input, float scalingFactor)
        {
            // Empty spectra are rejected with a generic Exception instead of being returned empty.
            if (input.Length == 0 || scalingFactor <= 0.0f)
            {
                throw new Exception("Argument scalingFactor and input's length must be greater than zero!");
            }

            return input.Select(p => p * scalingFactor).ToArray();
        }

        private void FilterFFT(float[] input, int length, float sampleRate)
        {
            // Passing length / 2 makes the resolution sampleRate / length, which equals deltaFreq
            // above; for example, 8192 / (2 * 2048) gives 2 Hz.
            var spectrumResolution = GetSpectrumResolution(sampleRate, length / 2);
            var startFrequency = 0.0f;
            // The highest kept frequency is one bin below Nyquist: 8192 / 2 - 2 gives 4094 Hz.
            var upperCutoffFreQ = sampleRate / 2f - spectrumResolution;
            var lowIndex = 0;
            var highIndex = length - 1;

            if (upperCutoffFreQ <= ScalingLowerLimit || startFrequency >= ScalingUpperLimit)
            {
                lowIndex = 0;
                highIndex = 0;
            }

            var lowerFrequency = Math.Max(ScalingLowerLimit, startFrequency);
            var upperFrequency = Math.Min(ScalingUpperLimit, upperCutoffFreQ);

            // This finds the first bin at or above the lower limit; with 2 Hz bins, 10 Hz gives
            // index 5.
            for (int i = 0; i < length; i++)
            {
                if (startFrequency + spectrumResolution * i >= lowerFrequency)
                {
                    lowIndex = i;
                    break;
                }
            }

            // highIndex is the last bin not above the upper limit: with 2 Hz bins, 1000 Hz first
            // exceeds at i = 501, giving 500. If no bin exceeds it, highIndex keeps length - 1.
            for (int i = 0; i < length; i++)
            {
                if (startFrequency + spectrumResolution * i > upperFrequency)
                {
                    highIndex = i - 1;
                    if (highIndex < lowIndex)
                        highIndex = lowIndex;
                    break;
                }
            }

            // Everything outside [lowIndex, highIndex] is set to zero in place, so the caller's
            // array is changed.
            for (int i = 0; i < input.Length; i++)
            {
                if (i < lowIndex || i > highIndex)
                    input[i] = 0;
            }
        }

        private float GetSpectrumResolution(float samplingFreq, int len)
        {
            return (float)(samplingFreq / (2 * len));
        }
    }
}
