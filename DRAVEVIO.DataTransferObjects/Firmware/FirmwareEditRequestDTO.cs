/*
 * Edit request that holds only the inherited changelog and adds nothing.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareEditRequestDTO : FirmwareBaseRequestDTO
    {
    }
}
