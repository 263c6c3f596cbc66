/*
 * Pairs the required API group name with its numeric ID for responses.
 */
namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public class ApiGroupResponseDTO: ApiGroupBaseDTO
    {
        public int apiGroupID { get; set; }
    }
}
