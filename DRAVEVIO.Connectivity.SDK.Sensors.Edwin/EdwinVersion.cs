using System;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin
{
    /// <summary>
    /// An Edwin firmware version. The early firmwares are named by date (2019.04.03.2), the later ones by number (3.2.8):
    /// a numbered version is newer than any dated one.
    /// </summary>
    public class EdwinVersion : IComparable<EdwinVersion>
    {
        /// <summary>
        /// A first part at or above this value marks a dated version (2019.04.03.2); a smaller one
        /// marks a numbered version (3.2.8).
        /// </summary>
        private const int FirstDatedVersion = 2000;

        private readonly int[] _parts;

        public EdwinVersion(string version)
        {
            Version = version;
            // A leading V or v is dropped and each dot-separated part is read from its leading
            // digits: "8b" gives 8, and a part with no digits gives 0. Null or blank input gives
            // no parts.
            _parts = string.IsNullOrWhiteSpace(version)
                ? new int[0]
                : version.Trim().TrimStart('V', 'v').Split('.')
                    .Select(p => int.TryParse(new string(p.TakeWhile(char.IsDigit).ToArray()), out var n) ? n : 0)
                    .ToArray();
        }

        public string Version { get; }

        /// <summary>
        /// The scheme is 0 when empty, 1 when dated and 2 when numbered. So an empty version sorts
        /// below all others, and any numbered version sorts above any dated one.
        /// </summary>
        private int Scheme => _parts.Length == 0 ? 0 : _parts[0] >= FirstDatedVersion ? 1 : 2;

        public int CompareTo(EdwinVersion other)
        {
            if (other is null) return 1;

            int result = Scheme.CompareTo(other.Scheme);
            // Missing trailing parts count as 0, so 3.2 equals 3.2.0.
            for (int i = 0; result == 0 && i < Math.Max(_parts.Length, other._parts.Length); i++)
                result = _parts.ElementAtOrDefault(i).CompareTo(other._parts.ElementAtOrDefault(i));

            return result;
        }

        public override string ToString() => Version;

        public static implicit operator EdwinVersion(string version) => new EdwinVersion(version);

        public static bool operator >=(EdwinVersion left, EdwinVersion right) => Compare(left, right) >= 0;

        public static bool operator <=(EdwinVersion left, EdwinVersion right) => Compare(left, right) <= 0;

        public static bool operator >(EdwinVersion left, EdwinVersion right) => Compare(left, right) > 0;

        public static bool operator <(EdwinVersion left, EdwinVersion right) => Compare(left, right) < 0;

        /// <summary>
        /// A null on either side compares as an empty version, which sorts below every parsed one.
        /// </summary>
        private static int Compare(EdwinVersion left, EdwinVersion right) => (left ?? new EdwinVersion(null)).CompareTo(right ?? new EdwinVersion(null));
    }
}
