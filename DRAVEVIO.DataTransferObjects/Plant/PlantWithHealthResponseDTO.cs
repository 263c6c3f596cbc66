/*
 * Plant response extended with a health status code and color.
 */
using DRAVEVIO.DataTransferObjects.Measurement;

namespace DRAVEVIO.DataTransferObjects.Plant
{
    public class PlantWithHealthResponseDTO : PlantResponseDTO
    {
        public HealthStatusDTO healthStatus { get; set; }
    }
}
