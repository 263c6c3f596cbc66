/*
 * Response that reuses the request shape, so it returns the type and the value together.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwarePropertyValueResponseDTO : FirmwarePropertyRequestDTO
    {
    }
}
