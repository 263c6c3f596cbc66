/*
 * Response form that carries only the property type, with no value field.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwarePropertyResponseDTO : FirmwarePropertyBaseDTO
    {
    }
}
