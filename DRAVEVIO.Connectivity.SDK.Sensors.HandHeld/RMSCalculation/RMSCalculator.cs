/*
 * Reduces a sample block to a single RMS figure. It takes an acceleration or velocity spectrum
 * from FFTCalculator, combines the bins into one value, and multiplies by the fixed RMSFactor.
 */
using System;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.RMSCalculation
{
    internal class RMSCalculator
    {
        private const float RMSFactor = 1.63f;
        private const float RMSScalingFactor = 1.0f;

        private readonly FFTCalculator _fftCalculator;   
        
        public RMSCalculator()
        {
            _fftCalculator = new FFTCalculator();
        }

        public float CalculateAccelerationRMS(float[] input)
        {
            var fftAcceleration = _fftCalculator.GetAccelerationSpectrum(input);
            var  rmsAccelerationFromSpectrum = GetRMSFromSpectrum(fftAcceleration, RMSScalingFactor) * RMSFactor;
            return rmsAccelerationFromSpectrum;
        }

        public float CalculateVelocityRMS(float[] input, float sampleRate)
        {
            var fftVelocity = _fftCalculator.GetVelocitySpectrum(input, sampleRate);
            var rmsVelocityFromSpectrum = GetRMSFromSpectrum(fftVelocity, RMSScalingFactor) * RMSFactor;
            return rmsVelocityFromSpectrum;
        }

        private float GetRMSFromSpectrum(float[] input, float scalingFactor)
        {
            if (input.Length == 0)
                return 0f;

            // Each bin is a peak amplitude, so dividing by √2 gives its RMS, and the bins combine
            // as a root-sum-square. Example: one bin of 2 gives √2 ≈ 1.414, and ×1.63 ≈ 2.31.
            var sum = input.Sum(p => Math.Pow(p / Math.Sqrt(2), 2));
            return scalingFactor * (float)Math.Sqrt(sum);
        }
    }
}
