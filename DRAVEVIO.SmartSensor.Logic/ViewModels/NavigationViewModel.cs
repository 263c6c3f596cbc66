/*
 * Backs the navigation menu: each menu entry is a private command method, passed to the base
 * class's CreateCommand in the constructor. A command either opens a page, opens the FAQ in an
 * external browser, refreshes configuration or logs out. The user name, organization and
 * product-query fields are read from SessionStore.AuthSession when the page is created and again
 * on every session change, from the subscription made in OnCreate and removed in OnDestroy. A
 * configuration refresh hands this instance to GetConfigDataUseCase as its callback, so the result
 * comes back through OnGetConfigSuccess or OnGetConfigFail. The network-dependent commands check
 * connectivity first and otherwise show the no-internet message.
 */
namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    using System;
    using System.Threading.Tasks;
    using DRAVEVIO.SmartSensor.Logic.Contracts;
    using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
    using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
    using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
    using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Other;
    using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
    using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
    using DRAVEVIO.SmartSensor.Logic.Utils;
    using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
    using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
    using DRAVEVIO.SmartSensor.Common.Network.Contracts;
    using DRAVEVIO.SmartSensor.Common.Network.Error;
    using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;
    using DRAVEVIO.SmartSensor.Logic.Utils.WebApi;
    using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

    /// <summary>
    /// Implements GetConfigDataUseCase.ICallback so that CmdRefreshConfigurationAsync can pass this
    /// instance as the callback.
    /// </summary>
    public class NavigationViewModel : PageBaseViewModel, GetConfigDataUseCase.ICallback
    {
        private readonly GetConfigDataUseCase _getConfigDataUseCase;
        private readonly CheckLanguageChangeUseCase _checkLanguageChangeUseCase;
        private readonly PackageDropRepository _packageDropRepo;
        private readonly IBrowserService _browserService;
        private readonly IAuthenticationService _authenticationService;

        public NavigationViewModel(
            GetConfigDataUseCase getConfigDataUseCase,
            CheckLanguageChangeUseCase checkLanguageChangeUseCase,
            PackageDropRepository packageDropRepository,
            IBrowserService browserService,
            IAuthenticationService authenticationService)
            : base(false)
        {
            _getConfigDataUseCase = getConfigDataUseCase;
            _checkLanguageChangeUseCase = checkLanguageChangeUseCase;
            _packageDropRepo = packageDropRepository;
            _browserService = browserService;
            _authenticationService = authenticationService;

            // Each menu action method is passed to the base class's CreateCommand here, and a new
            // menu action follows the same pattern.
            CreateCommand(CmdAddAssetAsync);
            CreateCommand(CmdRefreshConfigurationAsync);
            CreateCommand(CmdGoAboutAsync);
            CreateCommand(CmdGoTutorialAsync);
            CreateCommand(CmdGoSettingsAsync);
            CreateCommand(CmdGoHelpAsync);
            CreateCommand(CmdGoFaq);
            CreateCommand(CmdGoJoinOrganizationAsync);
            CreateCommand(CmdActivateSensorAsync);
            CreateCommand(CmdGoPlantLocationAsync);
            CreateCommand(CmdQueryProductInfoAsync);
            CreateCommand(CmdUpdateFirmwareAsync);
            CreateCommand(CmdLogoutAsync);
        }

        #region Setters / Getters for Data Binding

        /// <summary>
        /// Set by InitUserInfos from the current session; see there for how the name is built.
        /// </summary>
        public string UserFullName { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// Empty string when the session belongs to a private organization.
        /// </summary>
        public string OrganizationName { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// True only for managed users whose app configuration enables
        /// EnableQueryProductInformation.
        /// </summary>
        public bool IsQueryProductInformationEnabled { get => Get<bool>(); set => Set(value); }

        #endregion

        #region MVVM Lifecycle

        public override void OnCreate(object navigationData)
        {
            // Fills the fields once for the current session, then subscribes so later session
            // changes refresh them.
            InitUserInfos();
            SessionStore.OnSessionChanged += OnSessionChanged;
        }

        public override void OnStart()
        {
        }

        public override void OnStop()
        {
        }

        public override void OnDestroy()
        {
            // Removes the handler added in OnCreate; without it, session changes would keep
            // updating this view model after the page is destroyed.
            SessionStore.OnSessionChanged -= OnSessionChanged;
        }

        /// <summary>
        /// Ignores the passed session and re-reads SessionStore.AuthSession through InitUserInfos.
        /// </summary>
        private void OnSessionChanged(LoginResponse session)
        {
            InitUserInfos();
        }

        private async void InitUserInfos()
        {
            var session = SessionStore.AuthSession;
            // With no session, the fields keep their previous values instead of being cleared.
            if (session != null)
            {
                // Example: FirstName "Ann" and LastName null gives "Ann " with a trailing space;
                // if both names are null or empty, the e-mail address is shown instead.
                bool hasUserName = !string.IsNullOrEmpty(session.FirstName) || !string.IsNullOrEmpty(session.LastName);
                UserFullName = hasUserName ? $"{session.FirstName} {session.LastName}" : SessionStore.EmailAddress;
                OrganizationName = !session.IsPrivateOrganization ? session.OrganizationName : string.Empty;
                // Because && short-circuits, the repository is queried only when IsManagedUser is
                // true; a false or null value gives false without a lookup.
                IsQueryProductInformationEnabled = session.IsManagedUser == true && await _packageDropRepo.IsAppConfigurationEnabledAsync(AppConfigKey.EnableQueryProductInformation);
            }
        }

        #endregion

        #region Commands

        private async Task CmdAddAssetAsync()
        {
            // Opens the scanner in the add-asset scenario, limited to the sensor types that can be
            // commissioned.
            var param = new ScanSensorParameters()
            {
                Scenario = ScanSensorScenario.AddAsset,
                FilterBySensorTypes = SensorTypeUtils.GetCommissionableSensorTypes()
            };
            await Navigation.GoPageAsync<ISensorScanPage>(param);
        }

        private async Task CmdUpdateFirmwareAsync()
        {
            // Closes the menu before any popup appears over it.
            Navigation.HideNavigationMenu();

            // The scan page opens only when the user is online and confirms with OK; Cancel just
            // closes the popup.
            if (Connectivity.IsNetworkAvailable())
            {
                // Show update web popup
                await Popup.ShowMessageAsync(
                    title: Localization.GetString("SensorUpdatePopup_title"), 
                    message: Localization.GetString("SensorUpdatePopup_message"),
                    cancelText: Localization.GetString("Button_Cancel"),
                    confirmText: Localization.GetString("Button_OK"),
                    async (dialogResult) =>
                {
                    if (dialogResult == DialogResult.Ok)
                    {
                        await Navigation.GoPageAsync<ISensorScanPage>(
                            new ScanSensorParameters() 
                            {
                                Scenario = ScanSensorScenario.UpdateSensorFirmware
                            });
                    }
                });
            }
            else
            {
                await Popup.ShowMessageAsync(message: Localization.GetString("Error_NoInternet"));
            }
        }

        private async Task CmdRefreshConfigurationAsync()
        {
            Navigation.HideNavigationMenu();

            // The progress popup covers the use case run; the success or failure message arrives
            // through the callback methods below.
            await Popup.ShowProgressAsync();
            await _getConfigDataUseCase.ExecuteAsync(callback: this);
            await Popup.HideProgressAsync();
        }

        private async Task CmdGoAboutAsync() => await Navigation.GoPageAsync<IAboutPage>();

        private async Task CmdGoTutorialAsync() => await Navigation.GoPageAsync<ITutorialPage>();

        private async Task CmdGoHelpAsync() => await Navigation.GoPageAsync<IHelpPage>();

        /// <summary>
        /// Synchronous. OpenUri returning false means no browser could open the page, so an error
        /// popup is shown instead.
        /// </summary>
        private void CmdGoFaq()
        {
            Navigation.HideNavigationMenu();

            if (!_browserService.OpenUri("http://help.example/sensor/faq"))
            {
                ShowBrowserError();
            }
        }
        
        private async Task CmdGoSettingsAsync() => await Navigation.GoPageAsync<ISettingsPage>();

        private async Task CmdGoJoinOrganizationAsync()
        {
            // Passed as the navigation data so the join page receives the information that it was
            // opened from the main menu.
            bool navigateFromMainMenu = true;
            await Navigation.GoPageAsync<IJoinOrganizationPage>(navigateFromMainMenu);
        }

        private async Task CmdActivateSensorAsync() => await Navigation.GoPageAsync<ISensorActivationQrCodePage>();

        private async Task CmdGoPlantLocationAsync()
        {
            // The plant location page opens only when the network is available.
            if (Connectivity.IsNetworkAvailable())
            {
                await Navigation.GoPageAsync<IPlantLocationPage>();
            }
            else
            {
                await Popup.ShowMessageAsync(message: Localization.GetString("Error_NoInternet"));
            }
        }

        private async Task CmdQueryProductInfoAsync()
        {
            if (Connectivity.IsNetworkAvailable())
            {
                
                // Progress is shown before the camera permission check and hidden after it,
                // whether or not permission was granted; a denied permission shows nothing
                // further.
                await Popup.ShowProgressAsync();

                if (await PermissionUtils.CheckPermissionAsync(PermissionType.Camera))
                {
                    BarcodeScanParameters barcodeScanParameters = new BarcodeScanParameters()
                    {
                        Title = Localization.GetString("MenuItem_QueryProductInfo"),
                        ScanEndAction = async (qrCode) =>
                        {
                            // The scanned QR text is turned into an asset serial number, which
                            // becomes the navigation data for the product info page.
                            await Navigation.GoPageAsync<IProductInfoPage>(AssetUtils.GetAssetSerialNoFromQr(qrCode));
                        }
                    };
                    await Navigation.GoPageAsync<IBarcodeScanPage>(barcodeScanParameters);
                }
                await Popup.HideProgressAsync();
            }
            else
            {
                await Popup.ShowMessageAsync(message: Localization.GetString("Error_NoInternet"));
            }
        }

        private async Task CmdLogoutAsync()
        {
            Navigation.HideNavigationMenu();

            // "No" is the cancel button and "Yes" the confirm button, so DialogResult.Ok below
            // means the user chose Yes.
            await Popup.ShowMessageAsync(Localization.GetString("Text_LogoutTitle"),
                                         Localization.GetString("Text_LogoutMessage"),
                                         Localization.GetString("Button_No"),
                                         Localization.GetString("Button_Yes"),
                                         async (result) =>
            {
                if (result == DialogResult.Ok)
                {
                    try
                    {
                        // Server logout runs first because it needs the OidcToken that
                        // ClearSession removes. Going to the login page as root replaces the
                        // navigation stack. If logout throws NotSupportedException, the session is
                        // kept and the browser error is shown.
                        await _authenticationService.LogoutAsync(SessionStore.OidcToken);

                        // Clear session
                        SessionStore.ClearSession();

                        // Go to login page
                        await Navigation.GoPageAsRootAsync<ILoginPage>();
                    }
                    catch (NotSupportedException)
                    {
                        ShowBrowserError();
                    }
                }
            });
        }

        #endregion

        #region GetConfigDataUseCase Callback

        /// <summary>
        /// Shows an auto-hiding success message and runs the language-change check once it is
        /// dismissed.
        /// </summary>
        public async void OnGetConfigSuccess()
        {
            await Popup.ShowMessageAndAutoHideAsync(
                title: null, 
                message: Localization.GetString("Text_RefreshConfigurationSuccess"),
                async (result) => await _checkLanguageChangeUseCase.ExecuteAsync());
        }

        public async void OnGetConfigFail(ApiError error)
        {
            // Shows the ApiError message as an error popup.
            await Popup.ShowMessageAsync(message: error.Message, isError: true);
        }

        #endregion

        #region Error Feedback

        /// <summary>
        /// Shared by the FAQ and logout paths when no browser is available.
        /// </summary>
        private void ShowBrowserError()
        {
            Popup.ShowMessageAsync(Localization.GetString("Text_Error"), Localization.GetString("Text_NoBrowser"));
        }

        #endregion
    }
}
