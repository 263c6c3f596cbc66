using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class AssetPropertySuggestedValue
    {
        public string AssetPropertyType { get; set; }
        public string AssetPropertyValue { get; set; }
        /// <summary>
        /// Related properties carry object-typed values, while the suggested value itself is a
        /// string.
        /// </summary>
        public IList<AssetPropertyValueResponse> RelatedProperties { get; set; }
    }

    public class AssetPropertyValueResponse
    {
        public string AssetPropertyType { get; set; }
        public object AssetPropertyValue { get; set; }
    }
}
