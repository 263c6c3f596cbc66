namespace DRAVEVIO.DataTransferObjects.Configurations
{
    /// <summary>
    /// <see cref="EmailRecipient"/> defines a recipient of the email. The minimum requirement for a recipient is that only the email-address is set.
    /// The [Name] is optional, but is recommendet to be set aswell for better identification when the recipients are listed later on ie. with CC.
    /// </summary>
    public class EmailRecipient
    {
        /// <summary>
        /// The recipients emaill account. This value must be set in order for the email to be delivered.
        /// </summary>
        public string email { get; set; }

        /// <summary>
        /// The name of the recipient.
        /// </summary>
        public string name { get; set; }
    }
}
