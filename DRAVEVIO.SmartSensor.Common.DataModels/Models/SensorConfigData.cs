/*
 * Typed views over feature entries, each stored under a fixed key through the base class. Writes
 * go through the base setter, which flags the set as modified only on a real change.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class SensorConfigData : SensorFeatureSetBase
    {
        public SensorConfigData()
        {
        }

        public SensorConfigData(IEnumerable<SensorFeatureValueRequest> collection)
            : base(collection)
        {
        }

        public TimeSpan MeasurementInterval
        {
            // The stored value is a count of minutes. Only a stored double is read, so 1.5 gives 1
            // minute 30 seconds, and a missing key or another type gives TimeSpan.Zero.
            get => Get<double?>("SensorMeasurementInterval") is double value ? TimeSpan.FromMinutes(value) : TimeSpan.Zero;
            set => Set("SensorMeasurementInterval", value.TotalMinutes);
        }

        public AccelerometerRange? Range
        {
            // The stored value is an int converted to the enum. A missing key reads as null.
            get => Get<int?>("AccelerometerRangeConfiguration") is int value ? (AccelerometerRange?)value : null;
            set
            {
                // Null and an unchanged value are ignored, as is Auto unless
                // IsAddingAutoRangeFeatureAllowed is true. Set IsAddingAutoRangeFeatureAllowed
                // first if Auto must be accepted.
                if (value != null && value != Range && (IsAddingAutoRangeFeatureAllowed || value != AccelerometerRange.Auto))
                {
                    Set("AccelerometerRangeConfiguration", (int)value.Value);
                }
            }
        }

        public bool IsAddingAutoRangeFeatureAllowed { get; set; }

        public object SensorData { get; set; }
        public short TagUptimeCount { get; set; }
        public short TagLifetimeCount { get; set; }
    }
}
