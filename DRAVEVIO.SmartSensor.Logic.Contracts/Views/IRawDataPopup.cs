/*
 * Popup contract adding a progress percentage, a status message and an explicit close call.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
	public interface IRawDataPopup : IPopup
	{
		void SetPercentage(int percentage);

		void SetRawDataStatus(string message);

		void CloseRawDataPopup();
	}
}
