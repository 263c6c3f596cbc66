/*
 * Platform contract to show and dismiss local notifications, each addressed by an identifier
 * string.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
	public interface ILocalNotification
	{
		void ShowNotification(string title, string content, string identifier);
		void DismissNotification(string identifier);
	}
}
