using System;
using System.Linq;
using System.Text.Json;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils
{
    internal static partial class CoMoDecoder
    {
        /// <summary>
        /// Older firmware answers a JSON object (e.g. {"FwVersion":"5.3.1",...}); the version is the first "...version" field.
        /// </summary>
        internal static string GetFirmwareVersionFromJSON(byte[] data)
        {
            // Malformed JSON yields null instead of throwing. Other exception types are not
            // caught.
            try
            {
                using (var document = JsonDocument.Parse(StringUtils.ToSanitizedString(data)))
                {
                    return FindVersion(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static string FindVersion(JsonElement element)
        {
            // Only objects are searched. Arrays and scalars yield null.
            if (element.ValueKind != JsonValueKind.Object) return null;

            // A string property at this level whose name contains "version" in any case wins over
            // nested objects.
            var property = element.EnumerateObject()
                .FirstOrDefault(p => p.Value.ValueKind == JsonValueKind.String && p.Name.IndexOf("version", StringComparison.OrdinalIgnoreCase) >= 0);
            // When nothing matches, the default JsonProperty has an Undefined value kind, so the
            // code falls through to the nested search.
            if (property.Value.ValueKind == JsonValueKind.String) return property.Value.GetString();

            // Nested objects are searched depth-first in property order, and the first hit is
            // returned.
            return element.EnumerateObject().Select(p => FindVersion(p.Value)).FirstOrDefault(v => v != null);
        }
    }
}
