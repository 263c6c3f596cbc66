using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Lookup entry; PackageDrop carries a list of these in IndustryTypes.
    /// </summary>
    public class IndustryType
    {
        public int IndustryTypeID { get; set; }
        public string IndustryTypeName { get; set; }
    }
}
