/*
 * Runs the app's startup sequence as a chain of steps. Each step moves on to the next either
 * directly or from a popup or use-case callback: store the app version, accept the EULA, choose a
 * language, choose a hosting location, check for a new version, then either show the tutorial or
 * verify the session and navigate to a root page. Progress is kept in LocalStorage flags, so steps
 * already completed on an earlier launch are skipped. The hosting location is saved and crash
 * analytics initialized before the version check and session verification run.
 */
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
   public class SplashLoadingViewModel : PageBaseViewModel, CheckNewVersionAvailableUseCase.ICallback, ShowEulaUseCase.ICallback, VerifySessionUseCase.ICallback
   {
      private readonly CheckNewVersionAvailableUseCase _checkNewVersionAvailableUseCase;
      private readonly ShowEulaUseCase _showEulaUseCase;
      private readonly VerifySessionUseCase _verifySessionUseCase;
      private readonly ICrashAnalytics _crashAnalytics;
      private Parameters _parameters;

      public SplashLoadingViewModel(CheckNewVersionAvailableUseCase checkNewVersionAvailableUseCase, ShowEulaUseCase showEulaUseCase, VerifySessionUseCase verifySessionUseCase, ICrashAnalytics crashAnalytics)
         : base(false)
      {
         IsAuthenticationRequired = false;

         _checkNewVersionAvailableUseCase = checkNewVersionAvailableUseCase;
         _showEulaUseCase = showEulaUseCase;
         _verifySessionUseCase = verifySessionUseCase;
         _crashAnalytics = crashAnalytics;
      }

      public override void OnCreate(object navigationData)
      {
         base.OnCreate(navigationData);

         _parameters = navigationData as Parameters;

         // Writes only when nothing is stored yet, so the value is the version first seen on this
         // device.
         if(string.IsNullOrEmpty(LocalStorage.GetData<string>("AppVersion")))
         {
            LocalStorage.PutData("AppVersion", DeviceParameterUtils.GetAppVersion());
         }

         CheckUserAgreement();
      }

      /// <summary>
      /// The method is async void, so OnCreate returns before the chain finishes and everything
      /// after this step is driven by callbacks.
      /// </summary>
      private async void CheckUserAgreement()
      {
         if(!LocalStorage.GetData<bool>("AcceptUserAgreement"))
         {
            // The flow continues only through OnEulaAccepted; if the EULA is not accepted, nothing
            // here advances.
            await _showEulaUseCase.ExecuteAsync(new ShowEulaUseCase.Parameters { ShowProgress = false }, this);
         }
         else
         {
            ShowLanguageSelector();
         }
      }

      void ShowEulaUseCase.ICallback.OnEulaAccepted()
      {
         ShowLanguageSelector();
      }

      private async void ShowLanguageSelector()
      {
         if(LocalStorage.GetData<string>("PreferredLanguage") == null)
         {
            IMenuItemModel defaultLanguage = null;
            // The OrderBy key is false only for "en", so English sorts first and the other
            // languages follow by localized label. For example, de, en and fr become en first,
            // then de and fr in the order of their labels.
            var supportedLanguages = Configuration.SupportedLanguages
               .Select(p => new MenuItemModel(Localization.GetString($"Language_{p}"), p))
               .OrderBy(p => p.UniqueId != "en").ThenBy(p => p.Label).Cast<IMenuItemModel>().ToList();

            // Needs at least one supported language, since Insert at index 1 requires Count >= 1;
            // the separator lands right after the first entry.
            supportedLanguages.Insert(1, MenuItemModel.CreateSeparator());

            // Null when "en" is not in the configured languages.
            defaultLanguage = supportedLanguages.FirstOrDefault(p => p.UniqueId == "en");
            await Popup.ShowLanguageSelectorPopupAsync(supportedLanguages, defaultLanguage,
               (selectedLanguage) =>
               {
                  LocalStorage.PutData("SaveLanguageSelection", true);
                  var selectedLanguageCode = selectedLanguage.UniqueId;

                  LocalStorage.PutData("PreferredLanguage", selectedLanguageCode);
                  // The language is applied before moving on, so the localized strings in the
                  // following confirmation popup use the new choice.
                  Localization.ChangeLanguage(selectedLanguageCode);

                  ShowChinaLawPopup();
               });
         }
         else
         {
            ShowChinaLawPopup();
         }
      }

      private async void ShowChinaLawPopup()
      {
         // The flag is set only in SaveHostingLocation, so this popup returns on each launch until
         // a location has been saved.
         if(!LocalStorage.GetData<bool>("UserSawChinaLaw"))
         {
            await Popup.ShowChinaLawPopupAsync(
               (result) =>
               {
                  // Only Ok counts as choosing China; any other result leads to the non-China
                  // path.
                  var chinaSelected = result == DialogResult.Ok;
                  ShowChinaConfirmPopup(chinaSelected);
               });
         }
         else
         {
            ChinaLawPassed();
         }
      }


      /// <summary>
      /// Choosing China needs a second confirmation. Declining it reopens the law popup instead of
      /// falling back to Connect, so a location is saved only after an explicit choice.
      /// </summary>
      private void ShowChinaConfirmPopup(bool chinaSelected)
      {
         if(chinaSelected)
         {
            Popup.ShowMessageAsync(
               Localization.GetString("Text_Confirm"),
               Localization.GetString("Text_ConfirmChinaJurisdiction"),
               Localization.GetString("Button_No"),
               Localization.GetString("Button_Yes"),
               result =>
               {
                  if(result == DialogResult.Ok)
                  {
                     SaveHostingLocation(HostingLocation.ConnectChina);
                     ChinaLawPassed();
                  }
                  else
                  {
                     // Loops back to the law popup; the flag is still unset at this point, so the
                     // popup is shown again.
                     ShowChinaLawPopup();
                  }
               });
         }
         else
         {
            SaveHostingLocation(HostingLocation.Connect);
            ChinaLawPassed();
         }
      }

      /// <summary>
      /// Persists the location, marks the law step as done, applies the location to the running
      /// configuration and initializes crash analytics with it, all before the version check.
      /// </summary>
      private void SaveHostingLocation(HostingLocation location)
      {
         LocalStorage.PutData("HostingLocation", location);
         LocalStorage.PutData("UserSawChinaLaw", true);
         Configuration.SetHostingLocation(location);

         _crashAnalytics.Initialize(location);
      }

      private void ChinaLawPassed()
      {
         CheckNewVersionAvailable();
      }

      private async void CheckNewVersionAvailable()
      {
         await _checkNewVersionAvailableUseCase.ExecuteAsync(this);
      }

      #region CheckNewVersionAvailableUseCase.ICallback

      /// <summary>
      /// Success and failure both continue to VerifySession, so a failed version check never blocks
      /// startup.
      /// </summary>
      void CheckNewVersionAvailableUseCase.ICallback.OnCheckNewVersionSuccess()
      {
         VerifySession();
      }

      void CheckNewVersionAvailableUseCase.ICallback.OnCheckNewVersionFail()
      {
         VerifySession();
      }

      #endregion

      private async void VerifySession()
      {
         // On first run the tutorial becomes the root page and this flow ends there; the session
         // is verified only once the tutorial flag is set.
         if(LocalStorage.GetData<bool>("UserSawTutorial"))
            await _verifySessionUseCase.ExecuteAsync(null, this);
         else
            await Navigation.GoPageAsRootAsync<ITutorialPage>(null, null);
      }

      #region VerifySessionUseCase.ICallback

      public async void OnSessionAvailable()
      {
         // A session without an organization is sent to join one; passing false marks that the
         // page was not opened from the main menu.
         if(string.IsNullOrEmpty(SessionStore.AuthSession.OrganizationName))
         {
            bool navigateFromMainMenu = false;
            await Navigation.GoPageAsRootAsync<IJoinOrganizationPage>(navigateFromMainMenu);
         }
         else
         {
            // Sync is off only when launched from a notification. With null parameters, null !=
            // true is true, so sync stays enabled.
            await Navigation.GoPageAsRootAsync<IAssetListPage>(new AssetListViewModel.Parameters
                                                             {
                                                                IsSyncEnabled = _parameters?.IsLaunchedByNotification != true
                                                             });
         }
      }

      public void OnSessionVerificationFail(ApiError error)
      {
         // A failed check still proceeds as a valid session whenever a token is stored. Only a
         // missing session or empty token falls back to OnSessionInvalid.
         if(string.IsNullOrEmpty(SessionStore.AuthSession?.AuthToken)) OnSessionInvalid();
         else OnSessionAvailable();
      }

      #endregion

      /// <summary>
      /// Navigation data passed to OnCreate.
      /// </summary>
      public class Parameters
      {
         public bool IsLaunchedByNotification { get; set; }
      }
   }
}
