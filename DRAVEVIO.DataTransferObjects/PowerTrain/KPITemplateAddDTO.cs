/*
 * Add request with only the template name and its items.
 */
namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class KPITemplateAddDTO : KPITemplateBaseDTO
    {
    }
}
