/*
 * Status of a SALT unit: a lubrication schedule, a signed-byte temperature range of -128 to 127,
 * battery level and purge count as unsigned 32-bit values, two dispense floats and a software
 * version string.
 */
using System;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.SALT
{
    public class SensorSALTSelfTestValueModel
    {
        public SALTLubricationScheduleValueModel TimeSetting { get; set; }
        public SByte MinimumTemperature { get; set; }
        public SByte MaximumTemperature { get; set; }
        public UInt32 BatteryLevel { get; set; }
        public SByte Rssi { get; set; }
        public UInt32 PurgeCount { get; set; }
        public float OverallDispenseValue { get; set; }
        public float DispenseValue { get; set; }
        public string SWVersion { get; set; }
        /// <summary>
        /// Nullable, so a missing exchange date is null rather than DateTime.MinValue; the same
        /// holds for NextExchange.
        /// </summary>
        public DateTime? LastExchange { get; set; }
        public DateTime? NextExchange { get; set; }
    }
}
