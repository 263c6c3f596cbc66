namespace DRAVEVIO.DataTransferObjects.Registration
{
    /// <summary>
    /// LanguageDTO class
    /// </summary>
    public class LanguageDTO
    {
        /// <value> Language ID </value>
        public string Key { get; set; }
        /// <value> Language Name </value>
        public string Value { get; set; }
    }
}
