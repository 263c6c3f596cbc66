/*
 * Platform contract to query NFC support and state, activate it, and start or stop scanning.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface INfcService
	{
		bool IsSupported();

		bool IsActive();

		bool ActivateNfc();

		bool StartScan();

		bool StopScan();
    }
}
