/*
 * Holds the values of one handheld measurement, mostly plain settable floats, and derives
 * horizontal acceleration and velocity RMS for M1 and M2 from raw high-end accelerometer data.
 * Assigning RawData stores it and at once runs SetRMSValues. SetRMSValues reads frequencies and
 * scale factors from the response's MeasurementInformation, scales each raw integer sample and
 * passes the result to RMSCalculator. OverallVibration is then the larger of the two horizontal
 * velocity values.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.RMSCalculation;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public class HandHeldMeasurement
    {
        /// <summary>
        /// Backing field for RawData, so that assigning a new raw data set can trigger the RMS
        /// computation in the setter.
        /// </summary>
        private HandHeldRawDataSetResponse _rawData;

        public float RMSVelocityXM1 { get; set; }
        public float RMSVelocityYM1 { get; set; }
        public float RMSVelocityZM1 { get; set; }
        public float RMSVelocityXM2 { get; set; }
        public float RMSVelocityYM2 { get; set; }
        public float RMSVelocityZM2 { get; set; }
        public float RMSAccelerationXM1 { get; set; }
        public float RMSAccelerationYM1 { get; set; }
        public float RMSAccelerationZM1 { get; set; }
        public float RMSAccelerationXM2 { get; set; }
        public float RMSAccelerationYM2 { get; set; }
        public float RMSAccelerationZM2 { get; set; }
        public float LineFrequencyM0 { get; set; }
        public float LineFrequencyM1 { get; set; }
        public float LineFrequencyM2 { get; set; }
        public float RunningSpeedM0 { get; set; }
        public float RunningSpeedM1 { get; set; }
        public float RunningSpeedM2 { get; set; }
        public float LineFreqCalcQualityM1 { get; set; }
        public float LineFreqCalcQualityM2 { get; set; }
        public float RunningSpeedCalcQualityM1 { get; set; }
        public float RunningSpeedCalcQualityM2 { get; set; }
        public float TemperatureNDE { get; set; }
        public float TemperatureDE { get; set; }
        public float AccelerationHorizontalM1 { get; set; }
        public float AccelerationHorizontalM2 { get; set; }
        public float VelocityHorizontalM1 { get; set; }
        public float VelocityHorizontalM2 { get; set; }

        public float HighFrequencyRmsM1 { get; set; }
        public float HighFrequencyRmsM2 { get; set; }
        public float HighFrequencyCrestFactorM1 { get; set; }
        public float HighFrequencyCrestFactorM2 { get; set; }

        /// <summary>
        /// Computed on each read from the two velocity properties; if neither was set or computed,
        /// both are 0 and this returns 0.
        /// </summary>
        public float OverallVibration => new[] { VelocityHorizontalM1, VelocityHorizontalM2 }.Max();

        public HandHeldRawDataSetResponse RawData
        {
            get => _rawData;
            set
            {
                _rawData = value;
                // Recomputes the four horizontal properties, overwriting anything assigned to them
                // earlier. A null value or a null MeasurementInformation makes SetRMSValues throw,
                // and so does a missing HighendAccelerometerM1 or M2 entry, through the dictionary
                // indexer.
                SetRMSValues();
            }
        }

        private void SetRMSValues()
        {
            RMSCalculator rmsCalculator = new RMSCalculator();

            var highEndAccM1Frequency = RawData.MeasurementInformation.HighendAccFrequencyM1;
            var highEndAccM2Frequency = RawData.MeasurementInformation.HighendAccFrequencyM2;
            var highendAccM1ScalingFactor = RawData.MeasurementInformation.AccelerometerHEM1ScaleFactor;
            var highendAccM2ScalingFactor = RawData.MeasurementInformation.AccelerometerHEM2ScaleFactor;

            var highEndAccM1List =  RawData.RawDataSet[HandHeldRawDataType.HighendAccelerometerM1].Values;
            // Each int sample is multiplied by the float scale factor before any RMS is taken,
            // e.g. raw 200 with factor 0.01 gives 2.0.
            var highEndAccM1Data = highEndAccM1List.Select(p => p * highendAccM1ScalingFactor).ToArray();

            var highEndAccM2List = RawData.RawDataSet[HandHeldRawDataType.HighendAccelerometerM2].Values;
            var highEndAccM2Data = highEndAccM2List.Select(p => p * highendAccM2ScalingFactor).ToArray();

            AccelerationHorizontalM1 = rmsCalculator.CalculateAccelerationRMS(highEndAccM1Data);
            AccelerationHorizontalM2 = rmsCalculator.CalculateAccelerationRMS(highEndAccM2Data);

            // Velocity also needs the channel's frequency value, so M1 data is paired only with
            // the M1 frequency and M2 data with the M2 one.
            VelocityHorizontalM1 =
                rmsCalculator.CalculateVelocityRMS(highEndAccM1Data, highEndAccM1Frequency);
            VelocityHorizontalM2 =
                rmsCalculator.CalculateVelocityRMS(highEndAccM2Data, highEndAccM2Frequency);
        }
    }
}
