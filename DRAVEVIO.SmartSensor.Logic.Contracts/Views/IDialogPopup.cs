/*
 * Popup contract that adds setters for title and message text to IPopup.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
	public interface IDialogPopup : IPopup
	{
		void SetTitleText(string value);

		void SetMessageText(string value);
	}
}
