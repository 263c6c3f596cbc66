/*
 * Platform contract to start vibration with an int timeout and stop it, reporting a bool.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
	public interface IVibrationService
	{
		void StartVibration(int timeout);

		bool StopVibration();
	}
}
