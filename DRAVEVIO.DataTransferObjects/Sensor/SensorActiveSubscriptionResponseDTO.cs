/*
 * Extends the subscription response with the active subscription's dates, activation code and an
 * availability flag. The attribute numbers put activationCode at 113, before startDate at 114 and
 * endDate at 115, even though it is declared last.
 */
using DRAVEVIO.DataTransferObjects.Attributes;
using DRAVEVIO.DataTransferObjects.Subscription;
using System;
using System.ComponentModel;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorActiveSubscriptionResponseDTO : SubscriptionResponseDTO
    {
        /// <summary>
        /// Nullable because of nullable source
        /// </summary>
        [Description("Subscription Start Date")]
        [SensorTemplateSequenceNumber(114)]
        public DateTime? startDate { get; set; }

        /// <summary>
        /// Nullable because of nullable source
        /// </summary>
        [Description("Subscription End Date")]
        [SensorTemplateSequenceNumber(115)]
        public DateTime? endDate { get; set; }

        /// <summary>
        /// Carries no Description or sequence attribute, unlike the other three members here.
        /// </summary>
        public bool hasAvailableSubscriptions { get; set; }

        [Description("Subscription Code")]
        [SensorTemplateSequenceNumber(113)]
        public string activationCode { get; set; }
    }
}
