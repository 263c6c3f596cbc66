/*
 * Drives sign-in: the login command registers the device, then logs in, then saves pending
 * language and measurement settings, and finally navigates to the asset list or the
 * join-organization page. Each stage is started from the previous stage's success callback, so the
 * progress shown at the start stays visible until End or a failure callback hides it. Pending
 * settings are marked by the SaveLanguageSelection and SaveTutorialSettings flags in local storage
 * and cleared once saved. The feedback, forgot-password and sign-up commands hand off to the email
 * and browser services and show an error when those fail.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class LoginViewModel : PageBaseViewModel, RegisterDeviceUseCase.ICallback, LoginUseCase.ICallback, MeasurementUnitStandardUseCase.ICallback
    {
        private readonly LoginUseCase _loginUseCase;
        private readonly RegisterDeviceUseCase _registerDeviceUseCase;
        private readonly MeasurementUnitStandardUseCase _measurementUnitStandardUseCase;
        private readonly IEmailService _emailService;
        private readonly IBrowserService _browserService;

        // **********************************
        // Construction
        // **********************************

        public LoginViewModel(LoginUseCase loginUseCase, RegisterDeviceUseCase registerDeviceUseCase, MeasurementUnitStandardUseCase measurementUnitStandardUseCase, IEmailService emailService, IBrowserService browserService, IClearWebViewCookies clearWebViewCookies) : base(false)
        {
            _loginUseCase = loginUseCase;
            _registerDeviceUseCase = registerDeviceUseCase;
            _measurementUnitStandardUseCase = measurementUnitStandardUseCase;
            _emailService = emailService;
            _browserService = browserService;
            // Set to false because this page is where a session is first created.
            IsAuthenticationRequired = false;

            CreateCommand(CmdLoginAsync);
            CreateCommand(CmdForgotPassword);
            CreateCommand(CmdSignUp);
            CreateCommand(CmdGiveFeedbackAsync);
        }

        // **********************************
        // PageBaseViewModel
        // **********************************

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            ApplicationName = DeviceParameterUtils.GetAppStoreName() + " " + DeviceParameterUtils.GetAppVersion();

            // Notifications stay unregistered and the stored configuration date is cleared while
            // logged out; End registers notifications again after a successful login.
            NotificationUtils.Unregister();
            LocalStorage.PutData("ConfigurationDate", (DateTime?)null);
        }

        // **********************************
        // Commands
        // **********************************

        private async Task CmdGiveFeedbackAsync()
        {
            await Popup.ShowProgressAsync();
            // The zipped log file is attached to the support mail, and a false result from
            // SendEmail is reported only after the progress is hidden.
            var logFilePath = await Logger.GetProtectedZippedLogFilePathAsync();
            var title = Localization.GetString("Title_FeedbackLogin");
            var content = Localization.GetString("Text_FeedbackLogin");
            var isSuccessful = _emailService.SendEmail(new[] { "support@vendor.example" }, title, content, logFilePath);
            await Popup.HideProgressAsync();

            if (!isSuccessful)
                await Popup.ShowMessageAsync(Localization.GetString("Text_GiveFeedbackError"), true);
        }

        private async Task CmdLoginAsync()
        {
            await Popup.ShowProgressAsync();
            // Progress is not hidden here; OnRegisterFail, OnLoginFail, OnSaveUserProfileFail or
            // End hides it later.
            await _registerDeviceUseCase.ExecuteAsync(this);
        }

        private void CmdForgotPassword()
        {
            if (!_browserService.OpenUri("https://accounts.vendor.example/account/ForgotPassword"))
                ShowBrowserError();
        }

        private void CmdSignUp()
        {
            if (!_browserService.OpenUri("https://accounts.vendor.example/account/Register?returnUrl="))
                ShowBrowserError();
        }

        // **********************************
        // Callbacks
        // **********************************

        public async void OnRegisterSuccess()
        {
            await _loginUseCase.ExecuteAsync(this);
        }

        public async void OnRegisterFail(ApiError error)
        {
            await Popup.HideProgressAsync();
            await Popup.ShowMessageAsync(error.Message, true);
        }

        public async void OnLoginSuccess()
        {
            // Language is saved before the measurement standard; the measurement step then reaches
            // End, either directly or through OnSaveUserProfileSuccess.
            await SaveLanguageSelectionAsync();
            await SaveMeasurementStandardAsync();
        }

        public async void OnLoginFail(object error)
        {
            await Popup.HideProgressAsync();

            // API errors are mapped by code to localized messages, a NotSupportedException shows
            // the browser error, and any other Exception shows the common error. Any other object
            // only hides the progress and shows nothing.
            if (error is ApiError apiError)
                switch(apiError.ErrorCode)
                {
                    case ApiErrorCode.NoInternet:
                        await Popup.ShowMessageAsync(Localization.GetString("Error_NoInternet"), true);
                        break;

                    case ApiErrorCode.OperationCanceled:
                        await Popup.ShowMessageAsync(Localization.GetString("Text_OperationCanceled"), true);
                        break;
                    case ApiErrorCode.UnknownEndpoint:
                        await Popup.ShowMessageAsync(Localization.GetString("Text_AppUpdateRequired"), true);
                        break;
                    default:
                        await Popup.ShowMessageAsync(Localization.GetString("Error_Common"), true);
                        break;
                }
            else if (error is NotSupportedException)
            {
                ShowBrowserError();
            }
            else if (error is Exception)
            {
                await Popup.ShowMessageAsync(Localization.GetString("Error_Common"), true);
            }
        }

        private async Task SaveLanguageSelectionAsync()
        {
            if (LocalStorage.GetData<bool>("SaveLanguageSelection"))
            {
                var editRequest = new UserProfileEditRequest()
                {
                    SelectedLanguageCode = LocalStorage.GetData<string>("PreferredLanguage")
                };
                // The flag is cleared only in the success handler, so otherwise it stays set and
                // the language is sent again at the next login.
                await ApiInvoker.InvokeAsync(UserProfileApi.UpdateUserProfile(editRequest).OnSuccess(r =>
                 {
                     LocalStorage.PutData<bool>("SaveLanguageSelection", false);
                 }));
            }
        }
        private async Task SaveMeasurementStandardAsync()
        {
            if (LocalStorage.GetData<bool>("SaveTutorialSettings"))
            {
                var unit = LocalStorage.GetData<MeasurementUnitStandard>("MeasurementUnitStandard");
                await _measurementUnitStandardUseCase.ExecuteAsync(unit, this);
            }
            else
            {
                // With no pending tutorial settings, the success callback is called directly so
                // that End still runs.
                OnSaveUserProfileSuccess();
            }
        }

        public void OnSaveUserProfileSuccess()
        {
            LocalStorage.PutData<bool>("SaveTutorialSettings", false);
            End();
        }

        public async void OnSaveUserProfileFail(ApiError error)
        {
            // Reset SessionStore in case of failure before Loading of startup data.
            // In this error scenario the current session will be invalid and needs to be reestablished.
            SessionStore.AuthSession = null;

            await Popup.HideProgressAsync();
            await Popup.ShowMessageAsync(error.Message, true);
        }

        private async void End()
        {
            NotificationUtils.Register();
            LocalStorage.PutData<bool>("SessionExpired", false);

            // Relies on the session set during login. A non-empty organization name opens the
            // asset list; otherwise the join page becomes root with false, which disables back
            // there.
            if (!string.IsNullOrEmpty(SessionStore.AuthSession.OrganizationName))
                await Navigation.GoPageAsRootAsync<IAssetListPage>();
            else
            {
                bool navigateFromMainMenu = false;
                await Navigation.GoPageAsRootAsync<IJoinOrganizationPage>(navigateFromMainMenu);
            }

            // The progress is hidden only after the root navigation has finished.
            await Popup.HideProgressAsync();
        }

        private void ShowBrowserError()
        {
            // Not awaited, so the calling command returns while the message is still being shown.
            Popup.ShowMessageAsync(Localization.GetString("Text_Error"),
                Localization.GetString("Text_NoBrowser"));
        }

        // **********************************
        // Properties
        // **********************************

        public string ApplicationName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }
}
