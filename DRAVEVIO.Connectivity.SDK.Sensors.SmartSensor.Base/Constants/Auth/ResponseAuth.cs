/*
 * Status and reason bytes of an auth response. Ack and nack reason codes reuse the same numbers,
 * so a reason has meaning only together with its status.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Auth
{
    internal class ResponseAuth
    {
        internal const byte StatusAck = 0x00;
        internal const byte StatusNack = 0x01;
        internal const byte AckReasonSuccess = 0x01;
        internal const byte AckReasonAid = 0x02;
        internal const byte NackReasonVerifyFail = 0x01;
        internal const byte NackReasonFlashWrite = 0x02;
        internal const byte NackReasonInactive = 0x03;
    }
}
