using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// One consumption phase: an average current in amperes held for TimeMS milliseconds.
    /// </summary>
    public class CoMoBatteryMatrixEntry
    {
        /// <summary>
        /// Type of Operation (True = Running Condition; False = Standby Condition)
        /// </summary>
        public int Operation { get; set; }

        /// <summary>
        /// Average Current for Running Condition in Ampere
        /// </summary>
        public float AvgCurrentAmps { get; set; }

        /// <summary>
        /// Running Time duration in Milliseconds 
        /// </summary>
        public ulong TimeMS { get; set; }
    }
}
