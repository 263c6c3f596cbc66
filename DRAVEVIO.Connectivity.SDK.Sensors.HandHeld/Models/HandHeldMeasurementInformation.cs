/*
 * Plain property bag for a measurement's header: structure name, date, two RFID tag strings,
 * recording time, a continuous temperature count, per-channel scale factors and per-channel
 * frequencies, with no logic of its own.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public class HandHeldMeasurementInformation
    {
        public string StructureName { get; set; }

        public DateTime MeasurementDate { get; set; }

        public string RfidTag1 { get; set; }

        public string RfidTag2 { get; set; }

        public byte RecordingTime { get; set; }

        public ushort NumberOfContinousTemperature { get; set; }

        public float TachoM0ScaleFactor { get; set; }

        public float TemperatureM0ScaleFactor { get; set; }

        public float MagnetometerM1XScaleFactor { get; set; }

        public float MagnetometerM1YScaleFactor { get; set; }

        public float MagnetometerM1ZScaleFactor { get; set; }

        public float MagnetometerM2XScaleFactor { get; set; }

        public float MagnetometerM2YScaleFactor { get; set; }

        public float MagnetometerM2ZScaleFactor { get; set; }

        /// <summary>
        /// HandHeldMeasurement multiplies each raw HighendAccelerometerM1 or M2 sample by the
        /// matching one of these two factors before computing RMS.
        /// </summary>
        public float AccelerometerHEM1ScaleFactor { get; set; }

        public float AccelerometerHEM2ScaleFactor { get; set; }

        public float UltrasonicM1ScaleFactor { get; set; }

        public float UltrasonicM2ScaleFactor { get; set; }

        public float AccelerometerM1XScaleFactor { get; set; }

        public float AccelerometerM1YScaleFactor { get; set; }

        public float AccelerometerM1ZScaleFactor { get; set; }

        public float AccelerometerM2XScaleFactor { get; set; }

        public float AccelerometerM2YScaleFactor { get; set; }

        public float AccelerometerM2ZScaleFactor { get; set; }

        /// <summary>
        /// Passed with the scaled M1 or M2 samples to RMSCalculator.CalculateVelocityRMS.
        /// HandHeldMeasurement reads no other scale factor or frequency here.
        /// </summary>
        public float HighendAccFrequencyM1 { get; set; }

        public float HighendAccFrequencyM2 { get; set; }

        public float LowendAccFrequencyM1M2 { get; set; }

        public float MagnetometerFrequencyM1M2 { get; set; }

        public float TachoFrequency { get; set; }
    }
}
