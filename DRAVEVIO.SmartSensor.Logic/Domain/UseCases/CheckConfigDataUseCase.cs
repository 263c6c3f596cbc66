/*
 * Blocks startup until configuration data exists locally. ExecuteAsync checks storage for a
 * configuration date. If there is none, it shows an error dialog and awaits a task completion
 * source that only the fetch success callback completes. Either dialog choice leads to
 * GetConfigData: Retry does so directly, and Help does so after opening the help page.
 * GetConfigData runs GetConfigDataUseCase with this instance as its callback, and a failed fetch
 * re-opens the same dialog, so the cycle repeats until a fetch succeeds.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class CheckConfigDataUseCase : IUseCase, GetConfigDataUseCase.ICallback
    {
        private readonly ILocalStorage _localStorage;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly INavigationManager _navigation;
        private readonly GetConfigDataUseCase _getConfigDataUseCase;

        /// <summary>
        /// Created once per instance and completed only by OnGetConfigSuccess; after that, a later
        /// ExecuteAsync that finds data missing still shows the dialog but no longer waits, because
        /// the awaited task is already finished.
        /// </summary>
        private readonly TaskCompletionSource<bool> _taskCompletion;

        public CheckConfigDataUseCase(
            ILocalStorage localStorage,
            IPopupManager popup,
            ILocalization localization,
            INavigationManager navigation,
            GetConfigDataUseCase getConfigDataUseCase)
        {
            _localStorage = localStorage;
            _popup = popup;
            _localization = localization;
            _navigation = navigation;
            _getConfigDataUseCase = getConfigDataUseCase;
            _taskCompletion = new TaskCompletionSource<bool>();
        }

        public async Task ExecuteAsync()
        {
            if (!HasConfigData())
            {
                ShowConfigMissingPopup();
                await _taskCompletion.Task;
            }
        }

        public void Stop()
        {
        }

        public bool HasConfigData()
        {
            // Only the presence of a stored date counts; its value is not compared with anything.
            return _localStorage.GetData<DateTime?>("ConfigurationDate") != null;
        }

        private async void ShowConfigMissingPopup()
        {
            await _popup.HideAllPopupsAsync();
            await _popup.ShowMessageAsync
            (
                _localization.GetString("Text_Error"),
                _localization.GetString("Text_PlatformConfigMissing"),
                cancelText: _localization.GetString("Button_Help"),
                confirmText: _localization.GetString("Button_Retry"),
                dialogClosedCallback: async (r) =>
                {
                    if (r == DialogResult.Ok)
                    {
                        GetConfigData();
                    }
                    else
                    {
                        // Help opens the help page and hands it an action that starts the fetch,
                        // so this choice also leads back to a retry.
                        await _navigation.GoPageAsync<IHelpPage>(null, a =>
                        {
                            GetConfigData();
                        });
                    }
                }
            );
        }

        private async void GetConfigData()
        {
            await _popup.ShowProgressAsync();
            await _getConfigDataUseCase.ExecuteAsync(null, this);
        }

        async void GetConfigDataUseCase.ICallback.OnGetConfigSuccess()
        {
            await _popup.HideProgressAsync();
            // TrySetResult tolerates an already completed source, so a repeated success does not
            // throw.
            _taskCompletion.TrySetResult(true);
        }

        void GetConfigDataUseCase.ICallback.OnGetConfigFail(ApiError error)
        {
            ShowConfigMissingPopup();
        }
    }
}
