/*
 * Checks whether a newer app build is published and offers it to the user. ExecuteAsync stores the
 * caller's callback and first runs the client-credentials login with this instance as its
 * callback. Only after a successful login does it query the latest version for the device's OS
 * type and current version name. A login or query failure reports OnCheckNewVersionFail. Every
 * other outcome reports OnCheckNewVersionSuccess, including no update, a null response and either
 * dialog button.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Xamarin.Essentials;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class CheckNewVersionAvailableUseCase : IUseCase<CheckNewVersionAvailableUseCase.ICallback>, LoginWithClientCredentialsUseCase.ICallback
    {
        public interface ICallback
        {
            void OnCheckNewVersionSuccess();
            void OnCheckNewVersionFail();
        }

        private readonly LoginWithClientCredentialsUseCase _loginWithClientCredentialsUseCase;
        private readonly IApiInvoker _apiInvoker;
        private readonly ILocalization _localization;
        private readonly IPopupManager _popup;
        /// <summary>
        /// Set on each ExecuteAsync and read later by the login and API callbacks, so a second run
        /// started before the first finishes replaces the receiver of the first run's result.
        /// </summary>
        private ICallback _callback;

        public CheckNewVersionAvailableUseCase(LoginWithClientCredentialsUseCase loginWithClientCredentialsUseCase,
            IApiInvoker apiInvoker,
            ILocalization localization,
            IPopupManager popup)
        {
            _loginWithClientCredentialsUseCase = loginWithClientCredentialsUseCase;
            _apiInvoker = apiInvoker;
            _localization = localization;
            _popup = popup;
        }

        public async Task ExecuteAsync(ICallback callback = null)
        {
            _callback = callback;
            await _loginWithClientCredentialsUseCase.ExecuteAsync(this);
        }

        public void Stop()
        {
        }

        async void LoginWithClientCredentialsUseCase.ICallback.OnLoginSuccess()
        {
            var osType = DeviceParameterUtils.GetOsType();
            var appVersion = DeviceParameterUtils.GetAppVersionName();
            await _apiInvoker.InvokeAsync(DeviceApi.GetLatestAppVersion(osType, appVersion)
                .OnSuccess(response =>
                {
                    ShowNewVersionPopup(response);
                })
                .OnFailure(error =>
                {
                    _callback?.OnCheckNewVersionFail();
                }));
        }

        void LoginWithClientCredentialsUseCase.ICallback.OnLoginFail(ApiError error)
        {
            _callback?.OnCheckNewVersionFail();
        }

        private async void ShowNewVersionPopup(Common.DataModels.Responses.ApplicationUpdateResponse appUpdate)
        {
            if (appUpdate?.HasUpdate ?? false)
            {
                // Without a URL there is nothing to open, so the confirm button reads OK instead
                // of Update.
                var updateButtonStr = string.IsNullOrEmpty(appUpdate?.ApplicationUrl) ? _localization.GetString("Button_OK") : _localization.GetString("Button_Update");
                await _popup.ShowMessageAsync(_localization.GetString("Title_NewAppVersion"),
                    _localization.GetString("Text_NewAppVersion"),
                    _localization.GetString("Button_Skip"),
                    updateButtonStr,
                    async dialogResult =>
                    {
                        if (dialogResult == DialogResult.Ok)
                        {
                            // Only the confirm button with a URL present opens the link; Skip, or
                            // OK without a URL, goes straight to reporting success.
                            if (!string.IsNullOrEmpty(appUpdate?.ApplicationUrl))
                            {
                                await Launcher.OpenAsync(new Uri(appUpdate.ApplicationUrl));
                                // The three-second pause delays the success callback after the
                                // link is handed to the system launcher.
                                await Task.Delay(TimeSpan.FromSeconds(3));
                            }
                        }

                        _callback?.OnCheckNewVersionSuccess();
                    });
            }
            else
            {
                _callback?.OnCheckNewVersionSuccess();
            }
        }
    }
}
