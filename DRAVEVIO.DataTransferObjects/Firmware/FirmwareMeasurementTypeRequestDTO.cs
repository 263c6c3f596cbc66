/*
 * Request form of a firmware measurement type, adding nothing to the base flags.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareMeasurementTypeRequestDTO : FirmwareMeasurementTypeBaseDTO
    {
    }
}
