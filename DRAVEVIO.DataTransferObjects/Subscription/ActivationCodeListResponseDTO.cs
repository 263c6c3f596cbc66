/*
 * Returns activation codes as a list plus a separate numberOfEntries count.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public class ActivationCodeListResponseDTO : BaseDTO
    {
        public IList<ActivationCodeResponseDTO> activationCodeList { get; set; }
        public int numberOfEntries { get; set; }
    }
}
