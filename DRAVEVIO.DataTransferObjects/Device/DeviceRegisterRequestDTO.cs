/*
 * Device registration request with no members beyond those of DeviceBaseDTO.
 */
namespace DRAVEVIO.DataTransferObjects.Device
{
    public class DeviceRegisterRequestDTO : DeviceBaseDTO
    {
    }
}
