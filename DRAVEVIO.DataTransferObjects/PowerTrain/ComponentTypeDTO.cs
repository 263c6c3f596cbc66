/*
 * Describes a component type: its data source enum and name, a numeric type ID, a name, a
 * description and a details URL.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class ComponentTypeDTO : BaseDTO
    {
        public DataSourceType dataSourceType { get; set; }
        public string dataSourceName { get; set; }
        public int typeID { get; set; }
        public string typeName { get; set; }
        public string detailsURL { get; set; }
        public string typeDescription { get; set; }
    }
}
