/*
 * Base page view model: it logs lifecycle steps, sends the user to the login page when the session
 * is missing or ends, and navigates back on request. A sub-module instance skips logging, session
 * checks and back navigation, keeping only IsPageActive. Session loss is checked directly in
 * OnCreate and OnStart and watched from OnStart to OnStop through the SessionStore event.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using System;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Base
{
    public class PageBaseViewModel : ViewModelBase, IPageViewModel
    {
        private readonly bool _isSubModule;
        /// <summary>
        /// Stops one instance from showing the expiry dialog twice; the "SessionExpired" flag in
        /// LocalStorage does the same across pages.
        /// </summary>
        private bool _sessionExpiredShown;

        protected bool IsPageActive { get; private set; }
        /// <summary>
        /// Setting this to false skips both the direct session check and the reaction to session
        /// changes.
        /// </summary>
        protected bool IsAuthenticationRequired { get; set; } = true;

        public PageBaseViewModel(bool isSubModule = false)
        {
            _isSubModule = isSubModule;
        }

        public virtual void OnCreate(object navigationData)
        {
            if (!_isSubModule)
            {
                Logger.Log("Page OnCreate", LogLevel.Debug, GetType().Name, nameof(OnCreate));
                CheckSessionValid();
            }
        }
        public virtual void OnStart()
        {
            IsPageActive = true;
            if (!_isSubModule)
            {
                Logger.Log("Page OnStart", LogLevel.Debug, GetType().Name, nameof(OnStart));
                CheckSessionValid();
                // Paired with the unsubscribe in OnStop; a second OnStart without OnStop would add
                // the handler again.
                SessionStore.OnSessionChanged += OnSessionChanged;
            }
        }
        public virtual void OnResume()
        {
            if (!_isSubModule)
                Logger.Log("Page OnResume", LogLevel.Debug, GetType().Name, nameof(OnResume));
        }
        public virtual void OnPause()
        {
            if (!_isSubModule)
                Logger.Log("Page OnPause", LogLevel.Debug, GetType().Name, nameof(OnPause));
        }
        public virtual void OnStop()
        {
            IsPageActive = false;
            if (!_isSubModule)
            {
                Logger.Log("Page OnStop", LogLevel.Debug, GetType().Name, nameof(OnStop));
                SessionStore.OnSessionChanged -= OnSessionChanged;
            }
        }
        public virtual void OnDestroy()
        {
            if (!_isSubModule)
                Logger.Log("Page OnDestroy", LogLevel.Debug, GetType().Name, nameof(OnDestroy));
        }

        public virtual async void OnBackRequested()
        {
            if (!_isSubModule)
            {
                Logger.Log("Page OnBackRequested", LogLevel.Debug, GetType().Name, nameof(OnBackRequested));
                await Navigation.GoBackAsync();
            }
        }

        private void CheckSessionValid()
        {
            // A missing session is handled as if the session had just changed to null.
            if (IsAuthenticationRequired && SessionStore.AuthSession == null)
            {
                OnSessionChanged(null);
            }
        }
        private async void OnSessionChanged(LoginResponse session)
        {
            if (IsAuthenticationRequired && session == null)
            {
                // Read before and written right after the check, so while the flag stays set,
                // later pages skip the dialog.
                var sessionExpiredShownInAnotherPage = LocalStorage.GetData<bool>("SessionExpired");
                if (!sessionExpiredShownInAnotherPage && !_sessionExpiredShown)
                {
                    _sessionExpiredShown = true;
                    LocalStorage.PutData("SessionExpired", true);

                    await Popup.ShowMessageAsync(
                        title: Localization.GetString("SessionExpired_Title"),
                        message: Localization.GetString("SessionExpired_Message"),
                        cancelText: null,
                        confirmText: null,
                        dialogClosedCallback: r =>
                        {
                            // Closing the dialog clears all popups and makes the login page the
                            // new root.
                            OnSessionInvalid();
                        },
                        true,
                        true);
                }

            }
        }
        /// <summary>
        /// Subclasses can override this to change what follows the expiry dialog.
        /// </summary>
        public virtual async void OnSessionInvalid()
        {
            await Popup.HideAllPopupsAsync();
            await Navigation.GoPageAsRootAsync<ILoginPage>(null, null);
        }
    }
}
