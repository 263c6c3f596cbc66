/*
 * Error categories covering request, response, packet size, sequence, CRC and offset problems.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models
{
    public enum DFUDeviceErrorType
    {
        InvalidRequest,
        InvalidResponse,
        PacketSizeConflict,
        SequenceMismatch,
        ResponseError,
        InvalidOpCode,
        CrcMismatch,
        OperationFailed,
        InvalidOffset
    }
}
