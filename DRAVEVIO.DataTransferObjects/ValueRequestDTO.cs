/*
 * Request with only the inherited string value, adding no members.
 */
namespace DRAVEVIO.DataTransferObjects
{
    public class ValueRequestDTO: BaseValueDTO
    {
       
    }
}
