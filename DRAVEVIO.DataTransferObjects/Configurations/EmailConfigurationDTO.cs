using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Configurations
{
    public class EmailConfigurationDTO : BaseDTO
    {
        /// <summary>
        /// A list of the recipients email aresses, that the mail should be sent to.
        /// </summary>
        public IList<EmailRecipient> Recipients { get; set; }

        /// <summary>
        /// The content of the body of the email.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// The subject of the email.
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// A list of the attachments that should be sent additionally.
        /// </summary>
        public IList<EmailAttachment> Attachments { get; set; }

        /// <summary>
        /// Gets or sets if the body of the email is Html in order for it to work optimally.
        /// </summary>
        public bool IsHtml { get; set; }

        /// <summary>
        /// Both lists start empty so callers can Add without null checks; a setter can still assign
        /// null. IsHtml stays false unless set.
        /// </summary>
        public EmailConfigurationDTO()
        {
            Recipients = new List<EmailRecipient>();
            Attachments = new List<EmailAttachment>();
        }
    }
}
