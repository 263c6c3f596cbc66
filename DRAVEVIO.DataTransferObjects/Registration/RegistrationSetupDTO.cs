using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Registration
{
    /// <summary>
    /// RegistrationSetupDTO class
    /// </summary>
    public class RegistrationSetupDTO : BaseDTO
    {
        /// <value> Security Question's Key-Value List </value>
        public IList<SecurityQuestionDTO> SecurityQuestionsKeyValues { get; set; }
        /// <value> Language Key-Value List </value>
        public IList<LanguageDTO> LanugagesKeyValues { get; set; }
        /// <value> Country Key-Value List </value>
        public IList<CountryDTO> CountriesKeyValues { get; set; }
        /// <value> Password Policy </value>
        public PasswordPolicyDTO PasswordPolicy { get; set; }
    }
}
