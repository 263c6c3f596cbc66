/*
 * Checks a stored "LanguageChanged" flag and, if set, tells the user the language changed. Once
 * the dialog closes, the flag is cleared and navigation restarts at the asset list as the new
 * root, with sync disabled. The return value tells the caller whether this check took over.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Other
{
    public class CheckLanguageChangeUseCase : IUseCase<object, bool, object>
    {
        private readonly INavigationManager _navigation;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly ILocalStorage _localStorage;

        public CheckLanguageChangeUseCase(INavigationManager navigation, IPopupManager popup, ILocalization localization, ILocalStorage localStorage)
        {
            _navigation = navigation;
            _popup = popup;
            _localization = localization;
            _localStorage = localStorage;
        }

        /// <summary>
        /// The input and callback arguments are ignored. Returns true once the message has been
        /// shown, and the close callback runs whatever button was used.
        /// </summary>
        public async Task<bool> ExecuteAsync(object input = null, object callback = null)
        {
            bool isLanguageChanged = _localStorage.GetData<bool>("LanguageChanged");
            if (isLanguageChanged)
            {
                await _popup.ShowMessageAsync(_localization.GetString("LanguageHasBeenChanged_Title"), _localization.GetString("LanguageHasBeenChanged_Text"), 
                    dialogClosedCallback: (DialogResult r) =>
                    {
                       // Cleared before navigating so the message is not shown again on the next
                       // check.
                       _localStorage.PutData<bool>("LanguageChanged", false);
                       _navigation.GoPageAsRootAsync<IAssetListPage>(new AssetListViewModel.Parameters() { IsSyncEnabled = false });
                    });
                return true;
            }
            return false;
        }

        public void Stop() { }
    }
}
