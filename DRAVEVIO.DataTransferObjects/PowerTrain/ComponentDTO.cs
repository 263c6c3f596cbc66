/*
 * A power train component: a string ID, name, serial number, its type details and a monitoring
 * flag.
 */
namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class ComponentDTO : BaseDTO
    {
        public string componentID { get; set; }
        public string componentName { get; set; }
        public string serialNumber { get; set; }
        public ComponentTypeDTO componentType { get; set; }
        public bool isMonitored { get; set; }
    }
}
