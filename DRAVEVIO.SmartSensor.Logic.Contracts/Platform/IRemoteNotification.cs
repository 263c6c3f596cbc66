/*
 * Platform contract to register for remote notifications under a tag and to unregister.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
	public interface IRemoteNotification
	{
		void Register(string notificationTag);

		void Unregister();
	}
}
