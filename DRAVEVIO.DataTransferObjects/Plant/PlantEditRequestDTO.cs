/*
 * Edit request that holds exactly the base plant fields and adds nothing.
 */
namespace DRAVEVIO.DataTransferObjects.Plant
{
    public class PlantEditRequestDTO: PlantBaseDTO
    {
        
    }
}
