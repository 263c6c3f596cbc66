/*
 * Each auth header is the auth command code 0x03 shifted into the top three bits (0x60) plus the
 * matching SubcommandAuth value, for example 0x60 | 0x05 = 0x65.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Auth
{
    /// <summary>
    /// Headers to differentiate the authentication commands.
    /// </summary>
    internal class HeaderAuth
    {
        internal const byte VerifyAid = 0x61;
        internal const byte VerifyPassowrd = 0x62;
        internal const byte GenerateAid = 0x63;
        internal const byte Response = 0x64;
        internal const byte ChangePassword = 0x65;
    }
}
