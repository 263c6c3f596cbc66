/*
 * Response holding a device software file's name and its content as a string.
 */
namespace DRAVEVIO.DataTransferObjects.Device
{
    public class DeviceSoftwareFileResponseDTO : BaseDTO
    {
        public string fileName { get; set; }

        public string fileContent { get; set; }
    }
}
