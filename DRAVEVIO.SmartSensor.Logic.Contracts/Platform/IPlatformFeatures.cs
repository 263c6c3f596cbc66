/*
 * Platform contract for device features: time settings, closing the app, Bluetooth and location
 * checks and activation, vibration, status bar height and Google Play Services availability.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
	public interface IPlatformFeatures
	{
		void OpenTimeSettings();

        void CloseApplication();

        bool IsBluetoothActive();

        bool ActivateBluetooth();

        bool IsLocationActive();

        bool ActivateLocation();

		bool IsVibrationActivationEnabled();

		float GetStatusBarHeight();
        bool IsGooglePlayServicesAvailable();
	}
}
