/*
 * Implicit values run from 0 to 9. Command aliases ResponseError (4) and InvalidRequestParameters
 * aliases InvalidRequest (0), so those pairs compare equal.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CoMoErrorType
    {
        InvalidRequest = 0,
        InvalidResponse,
        PacketSizeConflict,
        SequenceMismatch,
        ResponseError,
        FeatureNotSupported,
        FirmwareVersionCouldNotBeRead,
        ChecksumMismatch,
        Auth,
        Param,
        Command = ResponseError,
        InvalidRequestParameters = InvalidRequest,
    }
}
