/*
 * Wraps a list of validation findings under a single result member.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Marketplace
{
    public class ValidationResultDTO : BaseDTO
    {
        public IList<ValidationModelResponseDTO> result { get; set; }
    }
}
