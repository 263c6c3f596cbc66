/*
 * Extension methods on Enum that read custom attributes from the enum member's declared field.
 * GetAttribute does the reflection lookup, and each other method calls it for one attribute type.
 * Each then returns a property of that attribute or a fallback when the attribute is missing: the
 * member's own name for the claim, measurement code and display name helpers, false for the
 * package-drop flag, and null for the configuration data type.
 */
using System;
using System.Linq;
using System.Reflection;

namespace DRAVEVIO.DataTransferObjects.Enumerations.Attributes
{
    public static class EnumerationAttributeHelpers
    {
        public static TAttribute GetAttribute<TAttribute>(this Enum value) where TAttribute : Attribute
        {
            Type type = value.GetType();
            string name = Enum.GetName(type, value);
            // Finds the field named after the member and returns its single attribute of the
            // requested type, or null if there is none; more than one such attribute makes
            // SingleOrDefault throw, and a value that matches no member gives a null name, so the
            // field lookup throws.
            return type.GetTypeInfo()
                .GetDeclaredField(name)
                .GetCustomAttributes(false)
                .OfType<TAttribute>()
                .SingleOrDefault();
        }

        public static string GetADFSClaimValue(this Enum value)
        {
            // Example: a member without this attribute falls back to ToString, so a member named
            // Admin yields the string Admin.
            return value.GetAttribute<ADFSClaimValueAttribute>()?.Value ?? value.ToString();
        }

        public static string GetOIDClaimValue(this Enum value)
        {
            return value.GetAttribute<OIDClaimValueAttribute>()?.Value ?? value.ToString();
        }

        public static bool IsIncludedInPackageDrop(this Enum value)
        {
            return value.GetAttribute<AppConfigPropertyAttribute>()?.IncludeInPackageDrop ?? false;
        }

        public static Type GetConfigurationDataType(this Enum value)
        {
            return value.GetAttribute<AppConfigPropertyAttribute>()?.DataType;
        }

        public static string GetDBMeasurementTypeCode(this Enum value)
        {
            return value.GetAttribute<DBMeasurementCodeAtribute>()?.Value ?? value.ToString();
        }

        /// <summary>
        /// gets a display name that is in text format, eg. a text time span instead of format
        /// </summary>
        public static string GetDisplayNameAtribute(this Enum value)
        {
            return value.GetAttribute<DisplayNameAttribute>()?.Value ?? value.ToString();
        }
    }
}
