/*
 * Computes a one-sided amplitude spectrum with an iterative radix-2 FFT. It can also divide a
 * spectrum by 2π·f to integrate it. For each call it sizes lookup tables to eight times the input
 * length, capped at 65536, and builds a twiddle table and a bit-reversal table of that size. It
 * then reorders and calibrates the samples, runs the butterfly stages in place, and converts the
 * first half of the bins to amplitudes. _sampleCountLimit is overwritten on every call and read by
 * the table builders, so concurrent calls on one instance would interfere.
 */
using System;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.RMSCalculation
{
    internal class FFTCore
    {
        private const int MaxSampleCount = 65536;
        /// <summary>
        /// This holds the table size for the current call, set by GetSampleCountLimit before the
        /// tables are built.
        /// </summary>
        private int _sampleCountLimit;

        public FFTCore()
        {
            _sampleCountLimit = MaxSampleCount;
        }

        public float[] CalculateFFTAmplitude(float[] input, float calibration)
        {
            var inputLength = input.Length;

            var fftDataAmplitude = new float[inputLength];
            var angle = new float[inputLength];

            // Example: 1024 samples give a limit of 8192. The FFT then reads every eighth table
            // entry.
            _sampleCountLimit = GetSampleCountLimit(inputLength);

            // create tables
            var bitReverseSortTable = new ushort[_sampleCountLimit];
            // Complex is a class, so each slot needs its own instance; a shared default would
            // alias every element.
            var twiddleTable = Enumerable.Range(0, _sampleCountLimit).Select(p => new Complex()).ToArray();
            var frequencySpecter = Enumerable.Range(0, inputLength).Select(p => new Complex()).ToArray();

            // init FFT parameters for this FFT call
            InitFFT(bitReverseSortTable, twiddleTable);

            // perform FFT
            PerformFFT(input, bitReverseSortTable, twiddleTable, frequencySpecter, calibration);

            // process the FFTResult stage 2
            ProcessFFTResult(frequencySpecter, fftDataAmplitude, angle, inputLength);

            // Bins from n/2 upward stay zero because only the first half of the spectrum is
            // converted.
            return fftDataAmplitude;
        }

        public float[] IntegrateFFT(float[] input, float frequencyResolution)
        {
            float omega;
            var inputLength = input.Length;
            var fftDataIntegrated = new float[inputLength];

            // A zero or negative resolution is rejected before any bin is scaled.
            if (frequencyResolution <= 0)
            {
                throw new ArgumentException("Argument frequencyResolution must be greater than zero!");
            }
            // Bin 0, the DC term, is skipped and stays zero, since dividing by a zero frequency is
            // undefined.
            for (int k = 1; k < inputLength; k++)
            {
                omega = k * frequencyResolution;
                if (omega != 0.0)
                {
                    // The bin is divided by 2π·k·Δf, which turns an acceleration amplitude into a
                    // velocity amplitude. Example: Δf = 2 and k = 5 give 10 Hz, so the bin is
                    // divided by about 62.83.
                    fftDataIntegrated[k] = (float)(input[k] / (omega * 2 * Math.PI));
                }
            }

            return fftDataIntegrated;
        }

        /// <summary>
        /// Both tables are built at the full limit size, not the input size. PerformFFT strides
        /// through them with the ratio of the two.
        /// </summary>
        private void InitFFT(ushort[] bitReverseSortTable, Complex[] twiddleTable)
        {
            GenerateTwiddleTable(_sampleCountLimit, twiddleTable);
            GenerateBitReverseSortTable(_sampleCountLimit, bitReverseSortTable);
        }

        private void PerformFFT(float[] input, ushort[] bitReverseSortTable, Complex[] twiddleTable, Complex[] frequencySpecter, float calibration)
        {
            int sampleCount = input.Length;
            // The test (~(n−1) & n) == n holds only for powers of two and for zero. Example: n = 8
            // gives ~7 & 8 = 8 and passes; n = 6 gives 2 and throws. The zero case is caught by
            // the next check.
            if (((~(sampleCount - 1)) & sampleCount) != sampleCount)
                throw new Exception("FFT sample count is not a power of 2!");
            if (sampleCount > _sampleCountLimit || sampleCount == 0)
                throw new Exception("FFT sample count is not within limits!");
            int i, k, m;
            int nFFT_Twiddle_Fact;
            float TempReal;
            float TempImg;
            int NrOfStages;

            // The stride into the larger tables. It is 8 unless the limit was capped at 65536.
            nFFT_Twiddle_Fact = (int)_sampleCountLimit / sampleCount;
            m = sampleCount - 1;
            int m2 = Convert.ToInt32(m);
            NrOfStages = 0;
            // This counts the bits in n−1, which gives log2(n) stages. Example: n = 8 gives 7,
            // binary 111, so 3 stages.
            while (m2 > 0)
            {
                m2 >>= 1;
                NrOfStages++;
            }

            for (i = 0; i < sampleCount; i++)
            {
                // Index i·stride reversed over log2(limit) bits equals i reversed over log2(n)
                // bits, because the three extra low zero bits move to the top. The samples thus
                // land in decimation-in-time order, scaled by the calibration factor.
                float CalibratedSample = (float)(input[bitReverseSortTable[i * nFFT_Twiddle_Fact]] * calibration);
                frequencySpecter[i].Value[0] = CalibratedSample;
                frequencySpecter[i].Value[1] = 0;

            }

            int BlocksInFFT = 1;
            // Each stage doubles the block size. The butterflies in a block pair elements half a
            // block apart.
            for (uint StageCounter = 1; StageCounter <= NrOfStages; StageCounter++)
            {
                BlocksInFFT = BlocksInFFT * 2;
                int TwiddleStep = sampleCount / BlocksInFFT;
                for (int BflyCounter = 0; BflyCounter < (BlocksInFFT / 2); BflyCounter++)
                {
                    // Twiddle exponent (n/blocks)·b in n-point terms. Multiplying by the stride
                    // maps it onto the larger table. Example: n = 8, limit 64, stage 2 (blocks of
                    // 4), butterfly 1 gives (2·1 % 8)·8 = entry 16.
                    int TwiddleCounter = ((TwiddleStep * BflyCounter) % sampleCount) * nFFT_Twiddle_Fact;
                    for (int BlockStart = 0; BlockStart <= m; BlockStart = BlockStart + BlocksInFFT)
                    {
                        k = BlockStart + BflyCounter;

                        // Upper is copied because frequencySpecter[UpperIndex] is overwritten
                        // first. Without the copy, the lower result would be computed from the
                        // already-updated upper value.
                        Complex Upper = new Complex(frequencySpecter[k]);
                        Complex TwiddledLower = new Complex();

                        int UpperIndex = BlockStart + BflyCounter;
                        int LowerIndex = BlockStart + BflyCounter + ((int)BlocksInFFT / 2);

                        TempReal = frequencySpecter[LowerIndex].Value[0];
                        TempImg = frequencySpecter[LowerIndex].Value[1];
                        // This is the complex product of the lower element and the twiddle factor:
                        // (a+bi)(c+di) = (ac−bd) + (ad+bc)i.
                        TwiddledLower.Value[0] = (float)((TempReal) * (twiddleTable[TwiddleCounter].Value[0]) - (TempImg) * (twiddleTable[TwiddleCounter].Value[1]));
                        TwiddledLower.Value[1] = (float)((TempReal) * (twiddleTable[TwiddleCounter].Value[1]) + (TempImg) * (twiddleTable[TwiddleCounter].Value[0]));

                        frequencySpecter[UpperIndex].Value[0] = Upper.Value[0] + TwiddledLower.Value[0];
                        frequencySpecter[UpperIndex].Value[1] = Upper.Value[1] + TwiddledLower.Value[1];
                        frequencySpecter[LowerIndex].Value[0] = Upper.Value[0] - TwiddledLower.Value[0];
                        frequencySpecter[LowerIndex].Value[1] = Upper.Value[1] - TwiddledLower.Value[1];
                    }
                }
            }
        }

        private void ProcessFFTResult(Complex[] frequencySpecter, float[] fftDataAmplitude, float[] fftDataAngle, int sampleCount)
        {
            // Only bins below n/2 are converted, since for real input the upper half mirrors them.
            for (int i = 0; i < (sampleCount / 2); i++)
            {
                float realPart = frequencySpecter[i].Value[0];
                float imgPart = frequencySpecter[i].Value[1];
                // 2·|X|/n recovers peak amplitude. A sine of amplitude A that falls exactly on a
                // bin gives |X| = A·n/2, so the result is A.
                var amplitude = 2 * (float)Math.Sqrt(Math.Pow(realPart, 2) + Math.Pow(imgPart, 2)) / sampleCount;
                var angle = 2 * (float)Math.Atan2(imgPart, realPart) / sampleCount;
                fftDataAmplitude[i] = amplitude;
                fftDataAngle[i] = angle;
            }
        }

        private int GetSampleCountLimit(int value)
        {
            const int factor = 8;
            // Example: 1024 samples give 8192. 16384 samples would give 131072, so 65536 is
            // returned instead.
            int limit = factor * value;
            if (limit < MaxSampleCount)
            {
                return limit;
            }
            else
            {
                return MaxSampleCount;
            }
        }

        private void GenerateTwiddleTable(int sampleCount, Complex[] twiddleTable)
        {
            if ((~(sampleCount - 1) & sampleCount) != sampleCount)
                throw new Exception("FFT sample count is not a power of 2!");
            if (sampleCount > _sampleCountLimit || sampleCount == 0)
                throw new Exception("FFT sample count is not within limits!");

            for (int GeneralCounter = 0; GeneralCounter < sampleCount; GeneralCounter++)
            {
                Complex w = new Complex();
                Complex k = new Complex();

                k.Value[0] = GeneralCounter; k.Value[1] = 0;
                // Entry k is exp(−2πi/L) raised to the power k, the k-th L-point root of unity
                // used as a twiddle factor.
                w.Value[0] = 0; w.Value[1] = (float)(-2 * Math.PI / sampleCount);
                var res = CalculateComplexPow(CalculateComplexExp(w), k);
                twiddleTable[GeneralCounter] = res;
            }
        }

        private void GenerateBitReverseSortTable(int sampleCount, ushort[] bitReverseSortTable)
        {
            byte i = 0;
            ushort j;
            ushort[] test = new ushort[] { Convert.ToUInt16(sampleCount - 1), 0 };

            if (((~(sampleCount - 1)) & sampleCount) != sampleCount)
                throw new Exception("FFT sample count is NOT a power of 2.");
            if (sampleCount > _sampleCountLimit)
                throw new Exception("FFT sample count exceeds its maximum value.");

            // This counts the bits needed for sampleCount−1, the width each index is reversed
            // over.
            while (test[0] > 0)
            {
                test[0] = (ushort)(test[0] >> 1);
                i++;
            }

            // Indices are handled in pairs. This relies on sampleCount being even, which the
            // power-of-two check ensures for sizes of 2 or more.
            for (int counter = 0; counter < sampleCount; counter += 2)
            {
                test[0] = 0;
                j = Convert.ToUInt16(counter);
                // The low bit of j is shifted into the result, one bit per pass. Example with 3
                // bits: 6 (110) becomes 3 (011).
                for (int count = 0; count < i; count++)
                {
                    test[0] = (ushort)(test[0] << 1);
                    test[0] |= (j & 1) > 0 ? (ushort)1 : (ushort)(0);
                    j = (ushort)(j >> 1);
                }
                test[1] = 0;
                j = Convert.ToUInt16(counter + 1);
                for (int count = 0; count < i; count++)
                {
                    test[1] = (ushort)(test[1] << 1);
                    test[1] |= (j & 1) > 0 ? (ushort)1 : (ushort)(0);
                    j = (ushort)(j >> 1);
                }
                bitReverseSortTable[counter] = test[0];
                bitReverseSortTable[counter + 1] = test[1];
            }
        }

        private Complex CalculateComplexPow(Complex a, Complex z)
        {
            var result = new Complex();
            float x, y, constant, exponent;
            x = z.Value[0];
            y = z.Value[1];
            // a^z is computed in polar form: r^x·e^(−yφ) times cis(x·φ + y·ln r). A zero base is
            // returned directly as 0 to avoid taking the logarithm of zero.
            float r = (float)Math.Sqrt(Math.Pow(a.Value[0], 2) + Math.Pow(a.Value[1], 2));
            if (r == 0)
            {
                result.Value[0] = 0;
                result.Value[1] = 0;
                return result;
            }

            float phi = (float)Math.Atan2(a.Value[1], a.Value[0]);

            constant = (float)Math.Pow(r, x);
            exponent = x * phi;
            // For the twiddle table y is 0, so this reduces to De Moivre: r^k·cis(k·φ).
            if (y != 0)
            {
                constant = constant * (float)Math.Exp(-y * phi);
                exponent = exponent + y * (float)Math.Log(r);
            }
            result.Value[0] = constant * (float)Math.Cos(exponent);
            result.Value[1] = constant * (float)Math.Sin(exponent);
            return result;
        }

        private Complex CalculateComplexExp(Complex z)
        {
            Complex result = new Complex();
            float x, y, constant, exponent;

            x = z.Value[0];
            y = z.Value[1];
            // e^(x+iy) = e^x·(cos y + i·sin y).
            constant = (float)Math.Exp(x);

            result.Value[0] = constant * (float)Math.Cos(y);
            result.Value[1] = constant * (float)Math.Sin(y);

            return result;
        }

        /// <summary>
        /// A mutable complex number stored as a two-element array, real part first, then imaginary.
        /// </summary>
        private class Complex
        {
            public float[] Value { get; }

            public Complex()
            {
                Value = new float[2];
            }

            public Complex(Complex source)
            {
                // ToArray creates a new array, so changing the copy leaves the source unchanged.
                Value = source.Value.ToArray();
            }
        }
    }
}
