/*
 * Converts between typed values and the string-valued asset properties held in NameplateData, in
 * both directions. On the way in, the numeric overloads format the value with invariant culture
 * and turn null or zero into an empty string. Enum-like values are looked up in a value-to-string
 * map. On the way out, the first property whose type matches is found, and its string is either
 * parsed through ParseUtils or looked up in reverse in the same map.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;


namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base
{
    public static class NameplateMapperHelpers
    {
        public static AssetPropertyResponse CreateProperty(string propertyType, string propertyValue)       
        {
            return new AssetPropertyResponse
            {
                AssetPropertyType = propertyType,
                AssetPropertyValue = propertyValue,
            };
        }

        public static AssetPropertyResponse CreateProperty(string propertyType, long? propertyValue)
        {
            return CreateProperty(propertyType, GetStringValue(propertyValue));
        }

        public static AssetPropertyResponse CreateProperty(string propertyType, ulong? propertyValue)
        {
            return CreateProperty(propertyType, GetStringValue(propertyValue));
        }

        public static AssetPropertyResponse CreateProperty(string propertyType, double? propertyValue)
        {
            return CreateProperty(propertyType, GetStringValue(propertyValue));
        }

        /// <summary>
        /// If the value is not a key in mapRules, the property is still created, with a null value
        /// instead of an empty string.
        /// </summary>
        public static AssetPropertyResponse CreateProperty<T>(string propertyType, T propertyValue, IDictionary<T, string> mapRules)
        {
            return CreateProperty(propertyType, GetStringValue<T>(propertyValue, mapRules));
        }

        public static float GetFloatValue(string propertyType, NameplateData nameplateData)
        {
            string strValue = GetPropertyValue(propertyType, nameplateData);

            return ParseUtils.ParseFloat(strValue);
        }

        public static byte GetByteValue(string propertyType, NameplateData nameplateData)
        {
            string strValue = GetPropertyValue(propertyType, nameplateData);

            return ParseUtils.ParseByte(strValue);
        }

        public static ushort GetUShortValue(string propertyType, NameplateData nameplateData)
        {
            string strValue = GetPropertyValue(propertyType, nameplateData);

            return ParseUtils.ParseUShort(strValue);
        }

        public static uint GetUIntValue(string propertyType, NameplateData nameplateData)
        {
            string strValue = GetPropertyValue(propertyType, nameplateData);

            // Parsing goes through the signed int parser before the cast, so the accepted input
            // range is that of ParseInt, not the full uint range.
            return (uint)ParseUtils.ParseInt(strValue, NumberStyles.Any);
        }

        public static int GetIntValue(string propertyType, NameplateData nameplateData)
        {
            string strValue = GetPropertyValue(propertyType, nameplateData);

            return ParseUtils.ParseInt(strValue, NumberStyles.Any);
        }

        public static string GetStringValue(string propertyType, NameplateData nameplateData)
        {
            string strValue = GetPropertyValue(propertyType, nameplateData);

            // A missing property or a null nameplate gives an empty string here, never null.
            return strValue ?? string.Empty;
        }

        public static T GetEnumValue<T>(string propertyType, NameplateData nameplateData, IDictionary<T, string> mapRules)
        {
            string strValue = GetPropertyValue(propertyType, nameplateData);

            // Reverse lookup returns the first map entry whose string equals the stored value. If
            // nothing matches, including when the property is absent, the result is default(T),
            // which for an enum is its zero value.
            return mapRules.FirstOrDefault(p => p.Value == strValue).Key;
        }

        private static string GetPropertyValue(string propertyType, NameplateData nameplateData)
        {
            // Returns null when nameplateData is null or when no property has this type. If the
            // type appears more than once, the first occurrence wins.
            return nameplateData?.FirstOrDefault(p => p.AssetPropertyType == propertyType)?.AssetPropertyValue;
        }

        private static string GetStringValue(long? value)
        {
            // Zero is treated the same as missing. For example, 0 gives "" and 42 gives "42".
            return value.HasValue && value.Value != 0
                ? value.Value.ToString(CultureInfo.InvariantCulture.NumberFormat)
                : string.Empty;
        }

        private static string GetStringValue(ulong? value)
        {
            return value.HasValue && value.Value != 0
                ? value.Value.ToString(CultureInfo.InvariantCulture.NumberFormat)
                : string.Empty;
        }

        private static string GetStringValue(double? value)
        {
            // Invariant formatting keeps the decimal point culture-independent, so 1.5 is always
            // written as "1.5" and never "1,5". A value of 0.0 gives an empty string.
            return value.HasValue && value.Value != 0
                ? value.Value.ToString(CultureInfo.InvariantCulture.NumberFormat)
                : string.Empty;
        }

        private static string GetStringValue<T>(T value, IDictionary<T, string> mapRules)
        {
            // When value is not a key, TryGetValue leaves strValue null, and that null is
            // returned.
            mapRules.TryGetValue(value, out string strValue);

            return strValue;
        }
    }
}
