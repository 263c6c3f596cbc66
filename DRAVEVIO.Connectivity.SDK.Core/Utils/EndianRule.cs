/// <summary>
/// Defines the <see cref="EndianRule" />.
/// </summary>
namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    /// <summary>
    /// The EndianRule Enum.
    /// </summary>
    internal enum EndianRule
    {
        /// <summary>
        /// The Little.
        /// </summary>
        Little,

        /// <summary>
        /// The Big.
        /// </summary>
        Big,

        /// <summary>
        /// Aliases share the two underlying values, so comparisons see only Little or Big; ToString
        /// of a value may return any alias name.
        /// </summary>
        LittleEndian = Little,
        LittleEndianRule = Little,
        SmallEndianFormat = Little,
        LeastSignificantBytes = Little,
        LSBFirst = Little,
        DefaultEndianRule = Little,
        BigEndian = Big,
        BIG_ENDIAN = Big,
        MostSignificantBytes = Big
    }
}
