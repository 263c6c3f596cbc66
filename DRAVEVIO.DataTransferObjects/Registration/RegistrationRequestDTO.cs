using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Registration
{
    /// <summary>
    /// RegistrationRequestDTO class
    /// </summary>
    public class RegistrationRequestDTO : BaseDTO
    {
        /// <value>Registration Data Array </value>
        public List<KeyValuePair<string, string>> RegistrationFields { get; set; }
    }
}
