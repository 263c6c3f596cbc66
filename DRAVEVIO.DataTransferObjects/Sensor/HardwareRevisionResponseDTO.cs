/*
 * Returns a hardware revision as a numeric ID paired with its name.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class HardwareRevisionResponseDTO : BaseDTO
    {
        public int hardwareRevisionID { get; set; }
        public string hardwareRevisionName { get; set; }
    }
}
