using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Utils
{
    public static class FirmwareUtils
    {
        /// <summary>
        /// True when firmwareVersion is the same as or newer than referenceVersion (dotted numbers, any suffix after a number is ignored)
        /// </summary>
        public static bool IsFwNewerOrEquals(string firmwareVersion, string referenceVersion, SensorType sensorType)
        {
            // An empty reference sets no minimum, so any firmware passes. A missing firmware
            // version fails only when a reference is given.
            if (string.IsNullOrEmpty(referenceVersion)) return true;
            if (string.IsNullOrEmpty(firmwareVersion)) return false;

            var current = Parse(firmwareVersion);
            var reference = Parse(referenceVersion);
            // The shorter version is padded with zeros, so "1.2" equals "1.2.0". Parts compare as
            // numbers, so "1.10" is newer than "1.9".
            for (int i = 0; i < Math.Max(current.Length, reference.Length); i++)
            {
                var a = i < current.Length ? current[i] : 0;
                var b = i < reference.Length ? reference[i] : 0;
                if (a != b) return a > b;
            }
            return true;
        }

        private static int[] Parse(string version)
        {
            // Only leading digits count, so "3b" reads as 3. A part with none, like "v1", or one
            // too large for int reads as 0.
            return version.Split('.')
                .Select(part => new string(part.TakeWhile(char.IsDigit).ToArray()))
                .Select(digits => int.TryParse(digits, out int value) ? value : 0)
                .ToArray();
        }
    }
}
