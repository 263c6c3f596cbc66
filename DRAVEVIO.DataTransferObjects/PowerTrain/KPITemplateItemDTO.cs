/*
 * One template item: an instance number, a measurement type identifier and a component type.
 */
namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class KPITemplateItemDTO : BaseDTO
    {
        public int instanceNr { get; set; }
        public string measurementTypeIdentifier { get; set; }
        /// <summary>
        /// The member named assetType holds a ComponentTypeDTO.
        /// </summary>
        public ComponentTypeDTO assetType { get; set; }
    }
}
