namespace DRAVEVIO.DataTransferObjects.Registration
{
    /// <summary>
    /// PasswordPolicy class
    /// </summary>
    public class PasswordPolicyDTO
    {
        /// <value> Minimum No. of Character Types </value>
        public int MinimumNumberOfCharacterTypes { get; set; }
        /// <value> Minimum Password Length </value>
        public int MinimumPasswordLength { get; set; }
        /// <value> Minimum Safety Answer Length </value>
        public int MinimumSecurityAnswerLength { get; set; }
    }
}
