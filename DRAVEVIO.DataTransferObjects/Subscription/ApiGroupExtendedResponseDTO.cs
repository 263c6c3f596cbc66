/*
 * API group response extended with its description and the list of APIs in it.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public class ApiGroupExtendedResponseDTO: ApiGroupResponseDTO
    {
        public string description { get; set; }
        public IList<ApiResponseDTO> apis { get; set; }
    }
}
