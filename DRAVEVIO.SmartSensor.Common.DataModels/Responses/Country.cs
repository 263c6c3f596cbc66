using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Code and name are plain strings with no format enforced here.
    /// </summary>
    public class Country
    {
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
    }
}
