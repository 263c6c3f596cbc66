/*
 * Raw data channel identifiers, stored in one byte each, with explicit fixed values.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public enum HandHeldRawDataType : byte
    {
        Velocity = 0,
        HighendAccelerometerM1 = 1,
        HighendAccelerometerM2 = 2,
        /// <summary>
        /// The numbering jumps from 2 to 5, so casting 3 or 4 to this type gives a value with no
        /// named member.
        /// </summary>
        MagnetometerM1M2 = 5,
        LowendAccelerometerM1M2 = 6,
        TachoM0 = 7
    }
}
