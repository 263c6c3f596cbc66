/*
 * Kinds of authentication error; cancellation is the only one defined.
 */
namespace DRAVEVIO.SmartSensor.Logic.Network
{
    public enum AuthErrorType
    {
        AuthCanceled,
    }
}
