/*
 * Warns the user when the device clock differs from the server's UTC time by three minutes or
 * more. When the static IsEnabled switch is on, ExecuteAsync logs in with client credentials and,
 * on success, requests the server time. A mismatch opens an attention dialog whose confirm button
 * opens the phone's time settings. Login and request failures are ignored, so in those cases the
 * check ends without any message. The dialog handle is kept so that Stop can hide it.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class CheckTimeUseCase : IUseCase, LoginWithClientCredentialsUseCase.ICallback
    {
        /// <summary>
        /// Static, so turning it off affects every instance; ExecuteAsync then does nothing at all.
        /// </summary>
        public static bool IsEnabled { get; set; }  = true;
        private static readonly TimeSpan _maximumTimeInaccuracy = TimeSpan.FromMinutes(3);

        private readonly LoginWithClientCredentialsUseCase _loginWithClientCredentialsUseCase;
        private readonly IApiInvoker _apiInvoker;
        private readonly ILocalization _localization;
        private readonly INavigationManager _navigation;
        private readonly IPopupManager _popup;

        /// <summary>
        /// Holds the warning dialog last shown, for Stop; stays null until a mismatch is found.
        /// </summary>
        private Logic.Contracts.Views.IPopup _dialogPopup = null;

        public CheckTimeUseCase(LoginWithClientCredentialsUseCase loginWithClientCredentialsUseCase,
            IApiInvoker apiInvoker,
            ILocalization localization,
            INavigationManager navigation,
            IPopupManager popup)

        {
            _loginWithClientCredentialsUseCase = loginWithClientCredentialsUseCase;
            _apiInvoker = apiInvoker;
            _localization = localization;
            _navigation = navigation;
            _popup = popup;
        }

        public async Task ExecuteAsync()
        {
            if(IsEnabled) await _loginWithClientCredentialsUseCase.ExecuteAsync(this);
        }

        public void Stop()
        {
            _popup.HidePopupAsync(_dialogPopup);
        }

        async void LoginWithClientCredentialsUseCase.ICallback.OnLoginSuccess()
        {
            await _apiInvoker.InvokeAsync(AuthApi.GetUTCTime()
                .OnSuccess(async response =>
                {
                    if (!IsSystemTimeCorrect(response.UTCTime))
                    {
                        _dialogPopup = await _popup.ShowMessageAsync(
                            _localization.GetString("Title_Attention"),
                            _localization.GetString("Message_TimeNZoneMissmatch"),
                            confirmText: _localization.GetString("Button_ChangeTime"),
                            dialogClosedCallback: result =>
                            {
                                if (result == DialogResult.Ok)
                                    _navigation.OpenPhoneTimeSettings();
                            });
                    }
                })
                .OnFailure(error =>
                {
                })
            );
        }

        void LoginWithClientCredentialsUseCase.ICallback.OnLoginFail(ApiError error)
        {

        }

        private bool IsSystemTimeCorrect(DateTime baseTime)
        {
            var time = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.Utc);
            // Duration makes the difference absolute, so a clock that is ahead and one that is
            // behind are judged the same way.
            var diff = (time - baseTime).Duration();

            // Strictly less than: with the server at 12:00:00, a local UTC time of 12:02:30
            // passes, while 12:03:00 or 11:57:00 fails.
            return diff < _maximumTimeInaccuracy;
        }
    }
}
