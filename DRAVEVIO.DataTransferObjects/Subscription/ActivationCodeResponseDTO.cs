/*
 * Full view of one activation code: the code string, its state and stateDate, and the user, sensor
 * identifier and organization linked to it. It also carries the subscription level, sensor type,
 * creation and expiration dates, and the inherited duration in months.
 */
using System;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.SensorType;
using DRAVEVIO.DataTransferObjects.User;

namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public class ActivationCodeResponseDTO : ActivationCodeBaseDTO
    {
        public string activationCode { get; set; }
        public int userID { get; set; }
        public string userName { get; set; }
        public string sensorIdentifier { get; set; }
        public ActivationCodeState state { get; set; }
        public SubscriptionLevelDTO subscriptionLevel { get; set; }
        public SensorTypeDTO sensorType { get; set; }
        public DateTime createdOn { get; set; }
        public DateTime expirationDate { get; set; }
        public UserOrganizationResponseDTO organization { get; set; }
        public DateTime stateDate { get; set; }
    }
}
