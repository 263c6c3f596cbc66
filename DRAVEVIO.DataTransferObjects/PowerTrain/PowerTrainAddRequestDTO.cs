/*
 * Add request that carries only the shared power train fields.
 */
namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class PowerTrainAddRequestDTO : PowerTrainBaseDTO
    {
    }
}
