/*
 * Power train returned with its numeric ID and disabled flag.
 */
namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class PowerTrainResponseDTO : PowerTrainBaseDTO
    {
        public int powerTrainID { get; set; }
        public bool disabled { get; set; }
    }
}
