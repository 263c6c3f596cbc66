namespace DRAVEVIO.DataTransferObjects.Registration
{
    /// <summary>
    /// SecurityQuestionDTO class
    /// </summary>
    public class SecurityQuestionDTO
    {
        /// <value> Security Question Key</value>
        public string Key { get; set; }
        /// <value> Security Question </value>
        public string Value { get; set; }
    }
}
