namespace DRAVEVIO.DataTransferObjects.Configurations
{
    /// <summary>
    /// <see cref="EmailAttachment"/> defines an attachment that should be attached to an email.
    /// </summary>
    public class EmailAttachment : BaseDTO
    {
        /// <summary>
        /// The file that contains the attachment content byte array.
        /// </summary>
        public byte[] File { get; set; }

        /// <summary>
        /// The filename of the attachment. i.e name + fileFormat.
        /// </summary>
        public string FileName { get; set; }
    }
}
