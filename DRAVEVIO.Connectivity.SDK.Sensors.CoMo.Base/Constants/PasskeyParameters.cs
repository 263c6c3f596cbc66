/*
 * Passkey codes for requests and sensor replies. The two sides reuse values: 0x01 means an
 * authenticate request going out but authentication success coming back, so the direction decides
 * the meaning.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    internal class PasskeyParameters
    {
        internal const byte NoOperation = 0x00;

        internal const byte UserRequestAuthenticate = 0x01;
        internal const byte UserRequestChangePasskey = 0x02;

        internal const byte SensorReplyAuthenticationSuccess = 0x01;
        internal const byte SensorReplyAuthenticationFail = 0x02;

        internal const byte SensorReplyChangePasskeySuccess = 0x03;
        internal const byte SensorReplyChangePasskeyFail = 0x04;
    }
}
