using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations.Attributes
{
    /// <summary>
    /// Read through GetConfigurationDataType and IsIncludedInPackageDrop; a field without this
    /// attribute yields a null type and false.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AppConfigPropertyAttribute : Attribute
    {
        /// <summary>
        /// base type of the configuration settings. Available options: System.String, System.Object, System.Double, System.Int32, System.Boolean
        /// </summary>
        public Type DataType { get; set; }

        /// <summary>
        /// indicate whether the configuration settings needs to be set before package drop
        /// </summary>
        public bool IncludeInPackageDrop { get; set; }
    }
}
