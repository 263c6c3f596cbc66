/*
 * Platform contract with a single call that dismisses the on-screen keyboard.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IForceKeyboardDismissService
    {
        void DismissKeyboard();
    }
}
