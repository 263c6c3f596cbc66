using DRAVEVIO.DataTransferObjects.Attributes;
using System;
using System.ComponentModel;

namespace DRAVEVIO.DataTransferObjects.Subscription
{
    /// <summary>
    /// Only description carries a template sequence number (111); name and id do not.
    /// </summary>
    public class SubscriptionLevelDTO : BaseDTO
    {
        /// <summary>
        /// Friendly name for the subscription level
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Description of the capabilities of the subscription level
        /// </summary>
        [Description("Subscription Type")]
        [SensorTemplateSequenceNumber(111)]
        public string description { get; set; }
        /// <summary>
        /// Nullable, so a level can be carried without an id.
        /// </summary>
        public int? id { get; set; }
 }
}
