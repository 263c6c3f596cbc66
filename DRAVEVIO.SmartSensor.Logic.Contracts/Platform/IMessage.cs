/*
 * Platform contract for showing a message as a long or short alert.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
	public interface IMessage
	{
		void LongAlert(string message);

		void ShortAlert(string message);
	}
}
