/*
 * Routes the platform's app lifecycle callbacks into shared services through one instance that the
 * dependency container builds. OnConstruct must run before OnCreate: it stores the
 * launch-by-notification flag that OnCreate passes to the splash page. It also applies any saved
 * hosting location to configuration and crash analytics. OnCreate sets up networking, the SDK
 * logger and the database, then shows the splash page. OnStart, OnResume and OnSleep start and
 * stop the time check, and OnCrash records only the first crash.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.NetworkManager;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Microsoft.Extensions.Logging;
using IPlatformFeatures = DRAVEVIO.SmartSensor.Common.DataModels.Contracts.IPlatformFeatures;

namespace DRAVEVIO.SmartSensor.Logic
{
    public class AppLogic : ViewModelBase
    {
        public object ParentWindow { get; set; }

        /// <summary>
        /// Resolved once, on first access to the type, so the container must be able to build this
        /// class with all five constructor dependencies by then.
        /// </summary>
        public static AppLogic Current { get; } = DependencyManager.Resolve<AppLogic>();

        private readonly CheckTimeUseCase _checkTimeUseCase;
        private readonly ISyncEngine _syncEngine;
        private readonly INetworkHandler _networkHandler;
        private readonly IPlatformFeatures _platformFeatures;
        private readonly ICrashAnalytics _crashAnalytics;
        public bool IsCreated { get; private set; }
        private bool _isLaunchedByNotification;
        /// <summary>
        /// Set by the first OnCrash call and never cleared, so any later crash report is ignored.
        /// </summary>
        private bool _isCrashed;

        public AppLogic(CheckTimeUseCase checkTimeUseCase,
            ISyncEngine syncEngine,
            INetworkHandler networkHandler,
            IPlatformFeatures platformFeatures,
            ICrashAnalytics crashAnalytics)
        {
            _checkTimeUseCase = checkTimeUseCase;
            _syncEngine = syncEngine;
            _networkHandler = networkHandler;
            _platformFeatures = platformFeatures;
            _crashAnalytics = crashAnalytics;
        }

        public void OnConstruct(bool isLaunchedByNotification)
        {
            _isLaunchedByNotification = isLaunchedByNotification;
            // If the read yields no value, neither configuration nor crash analytics gets a
            // hosting location from this method.
            var hostingLocation = LocalStorage.GetData<HostingLocation?>("HostingLocation");
            if (hostingLocation.HasValue)
            {
                Configuration.SetHostingLocation(hostingLocation.Value);
                _crashAnalytics.Initialize(hostingLocation.Value);
            }
        }

        public void OnCreate()
        {
            // Runs before the splash page is set, so network, logger and database setup has begun
            // before any page is shown.
            InitializeDependencies();
            Navigation.SetMainPage<ISplashLoadingPage>(new SplashLoadingViewModel.Parameters
            {
                IsLaunchedByNotification = _isLaunchedByNotification
            });
            Localization.ChangeLanguage(LocalStorage.GetData<string>("PreferredLanguage"));
            // Only reached if every earlier step succeeded; if one throws, IsCreated stays false.
            IsCreated = true;
        }

        public void OnStart()
        {
            // The returned task is not awaited, so this callback returns while the check is still
            // running.
            _checkTimeUseCase.ExecuteAsync();
        }

        public void OnResume()
        {
            _checkTimeUseCase.ExecuteAsync();
        }
        public void OnSleep()
        {
            _checkTimeUseCase.Stop();
        }

        /// <summary>
        /// The caller receives no task, so it cannot wait for the logs to finish saving.
        /// </summary>
        public async void OnSaveData()
        {
            await Logger.SaveLogsAsync();
        }

        public void OnCrash(Exception ex)
        {
            if (_isCrashed) return;

            _isCrashed = true;
            // Blocks until the logs are saved, so the crash log and the critical entry are stored
            // before OnCrash returns.
            AsyncUtils.RunSync(() =>
            {
                _syncEngine.CreateCrashLog();
                Logger.Log(ex.ToString(), LogLevel.Critical);
                return Logger.SaveLogsAsync();
            });
        }

        private void InitializeDependencies()
        {
            var configurationSet = new NetworkManager.ConfigurationSet
            {
                NetworkHandler = _networkHandler,
                SessionStore = SessionStore,
                Connectivity = Connectivity,
                Logger = Logger as INetworkLogger,
                PlatformFeatures = _platformFeatures
            };

            NetworkManager.Initialize(configurationSet);
            ConnectivityCoreSdk.SetLogger(Logger as ISDKLogger);
            // Not awaited; database setup may still be running when OnCreate continues.
            DatabaseHelper.InitializeAsync();
        }
    }
}
