/*
 * Turns a byte sequence into a Guid by reading its bytes, in order, as the Guid's 32-digit hex
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Core.Extensions
{
    internal static class ByteArrayExtensions
    {
        public static Guid ToGuid(this IEnumerable<byte> byteArray)
        {
            var guid = Guid.Empty;
            if (byteArray != null)
            {
                var byteArrayElements = byteArray.ToArray();
                var uuidHexString = BitConverter.ToString(byteArrayElements).Replace("-", string.Empty);

                // Format N needs exactly 32 hex digits, so only 16 bytes parse; any other length
                // sets guid to Guid.Empty.
                Guid.TryParseExact(uuidHexString, "N", out guid);
            }

            return guid;
        }
    }
}
