/*
 * Popup contract adding calls to finish the sync process and disable auto-hide.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
	public interface ISyncPopup : IPopup
	{
		void FinishSyncProcess();

		void DisableAutoHide();
	}
}
