/*
 * Template returned with its numeric ID added to the name and items.
 */
namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class KPITemplateResponseDTO : KPITemplateBaseDTO
    {
        public int templateID { get; set; }
    }
}
