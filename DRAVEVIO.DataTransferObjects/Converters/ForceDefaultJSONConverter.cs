/*
 * Json.NET converter whose CanRead and CanWrite both return false, so the serializer does not use
 * it and falls back to its default handling for reading and writing.
 */
using Newtonsoft.Json;
using System;

namespace DRAVEVIO.DataTransferObjects.Converters
{
    /// <summary>
    /// Converter that neither reads nor writes, so the default serialization is used.
    /// </summary>
    public class ForceDefaultJSONConverter : JsonConverter
    {
        public override bool CanRead => false;

        public override bool CanWrite => false;

        /// <summary>
        /// Throws NotSupportedException, as ReadJson and WriteJson also do; because both flags are
        /// false, Json.NET does not call the read or write methods.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
