using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils
{
    internal static class EnumExtensions
    {
        /// <summary>
        /// The byte value of a SALT protocol enum as the two hex characters the frames carry.
        /// </summary>
        internal static string GetValue(this Enum value)
        {
            // Convert.ToByte throws OverflowException for enum values outside 0 to 255.
            return SALTEncoder.EncodeByte(Convert.ToByte(value));
        }
    }
}
