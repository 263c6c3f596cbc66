/*
 * Fields shared by the power train add, edit and response shapes: name, description, the site and
 * its component list.
 */
using System.Collections.Generic;
namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public abstract class PowerTrainBaseDTO : BaseDTO
    {
        public string powerTrainName { get; set; }
        public string powerTrainDescription { get; set; }

        public PowerTrainSiteDTO site { get; set; }
        public IList<ComponentDTO> componentList { get; set; }
    }
}
