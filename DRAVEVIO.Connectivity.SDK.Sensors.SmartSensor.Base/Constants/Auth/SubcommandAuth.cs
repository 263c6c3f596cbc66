/*
 * Auth subcommands sit in the five low bits selected by Mask.Subcommand, and each equals the low
 * bits of the HeaderAuth value with the same name.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Auth
{
    /// <summary>
    /// Subcommands to differentiate the authentication commands.
    /// </summary>
    internal class SubcommandAuth
    {
        internal const byte VerifyAid = 0x01;
        internal const byte VerifyPassword = 0x02;
        internal const byte GenerateAid = 0x03;
        internal const byte Response = 0x04;
        internal const byte ChangePassowrd = 0x05;
    }
}
