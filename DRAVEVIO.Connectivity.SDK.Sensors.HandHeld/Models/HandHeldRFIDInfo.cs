/*
 * Pairs an integer status with an information string, without further logic.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public class HandHeldRFIDInfo
    {
        public int Status { get; set; }

        public string Information { get; set; }
    }
}
