/*
 * Plant response extended with a count of its assets.
 */
namespace DRAVEVIO.DataTransferObjects.Plant
{
    public class PlantWithCountResponseDTO : PlantResponseDTO
    {
        public int assetCount { get; set; }
    }
}
