/*
 * Tells, for one asset ID, whether that asset is a power train component.
 */
namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class PowerTrainComponentCheckResponseDTO : BaseDTO
    {
        public int assetID { get; set; }
        public bool isPowertrainComponent { get; set; }
    }
}
