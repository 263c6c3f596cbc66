/*
 * A named KPI template with its item list; it does not extend BaseDTO.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class KPITemplateBaseDTO
    {
        public string templateName { get; set; }
        public IList<KPITemplateItemDTO> templateItems { get; set; }
    }
}
