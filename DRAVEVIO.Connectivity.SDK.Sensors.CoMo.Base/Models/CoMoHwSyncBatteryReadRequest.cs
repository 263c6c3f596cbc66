namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// CoMo HW sync battery read parameters.
    /// </summary>
    public class CoMoHwSyncBatteryReadRequest
    {
        /// <summary>
        /// Start time.
        /// </summary>
        public ushort? StartTime { get; set; }

        /// <summary>
        /// Hardware synchronization type is attitude(0), automotive(1) or Factory(2).
        /// </summary>
        public byte? HwSync { get; set; }

        /// <summary>
        /// Battery read bit.
        /// </summary>
        public byte? BatteryRead { get; set; }
    }
}
