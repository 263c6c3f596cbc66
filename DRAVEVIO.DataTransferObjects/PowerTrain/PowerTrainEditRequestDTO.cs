/*
 * Edit request that can also set the disabled flag.
 */
namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class PowerTrainEditRequestDTO : PowerTrainBaseDTO
    {
        public bool disabled { get; set; }
    }
}
