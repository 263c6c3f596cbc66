namespace DRAVEVIO.DataTransferObjects.Registration
{
    /// <summary>
    /// CountryDTO class
    /// </summary>
    public class CountryDTO
    {
        /// <value> Country ID </value>
        public int Key { get; set; }
        /// <value> Country Name </value>
        public string Value { get; set; }
    }
}
