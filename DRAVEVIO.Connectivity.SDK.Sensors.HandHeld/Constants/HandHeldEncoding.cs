using System.Collections.Generic;
using System.Text;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants {
    internal static class HandHeldEncoding {
        private static readonly Dictionary<string, string> _decodingSet = new Dictionary<string, string>() {
            {"\x1B\x03", "\r"},
            {"\x1B\x02", ":"},
            {"\x1B\x01", "\x1B"},
        };

        private static readonly Dictionary<string, string> _encodingSet = new Dictionary<string, string>() {
            {"\x1B", "\x1B\x01"},
            {":", "\x1B\x02"},
            {"\r", "\x1B\x03"},
        };

        /// <summary>
        /// ISO-8859-1 maps chars 0–255 one-to-one onto bytes, so the escaping can be done on
        /// strings.
        /// </summary>
        private static readonly Encoding _encoding = Encoding.GetEncoding("ISO-8859-1");

        public static byte[] GetBytes(string str) {
            // "\x1B" must be replaced before ":" and "\r". Otherwise the escape byte added for
            // them would be escaped again, so ":" would become "\x1B\x01\x02" instead of
            // "\x1B\x02".
            foreach (var item in _encodingSet) {
                str = str.Replace(item.Key, item.Value);
            }

            return _encoding.GetBytes(str);
        }

        public static string GetString(byte[] bytes) {
            var resultantString = _encoding.GetString(bytes);
            // "\x1B\x01" has to be undone last. Otherwise an escaped 0x1B followed by 0x02 would
            // turn into "\x1B\x02" and then wrongly decode to ":".
            foreach (var item in _decodingSet) {
                resultantString = resultantString.Replace(item.Key, item.Value);
            }

            return resultantString;
        }

        public static byte[] GetDecodedBytes(byte[] bytes) {
            var str = GetString(bytes);
            var decodedBytes = _encoding.GetBytes(str);   

            return decodedBytes;
        }
    }
}
