using System;
using System.Threading.Tasks;
using Autofac;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.SmartSensor.Logic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.UI.Phone.Platform;

namespace DRAVEVIO.SmartSensor.UI.Phone
{
    /// <summary>
    /// The app (the UI project's App): builds the container, starts the SDK and drives AppLogic through the app's lifecycle.
    /// </summary>
    public class App : Xamarin.Forms.Application
    {
        public App(object parentWindow, bool isLaunchedByNotification) : this(parentWindow, isLaunchedByNotification, new PhoneModule())
        {
        }

        public App(object parentWindow, bool isLaunchedByNotification, PhoneModule phoneModule)
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule(new LogicDependencyModule());
            builder.RegisterModule(phoneModule);
            DependencyManager.Initialize(builder.Build());
            StartSdk();

            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;

            AppLogic.Current.ParentWindow = parentWindow;
            AppLogic.Current.OnConstruct(isLaunchedByNotification);
            AppLogic.Current.OnCreate();
        }

        /// <summary>
        /// The SDK is one per process: the first App starts it, an App created again (activity recreated) keeps it.
        /// </summary>
        public static void StartSdk() => _ = SdkStarted.Value;

        private static readonly Lazy<bool> SdkStarted = new Lazy<bool>(() =>
        {
            ConnectivityCoreSdk.Init(new PhoneSdkSetup());
            return true;
        });

        public void OnDestroy()
        {
            AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
            TaskScheduler.UnobservedTaskException -= OnUnobservedTaskException;
        }

        protected override void OnStart() => AppLogic.Current.OnStart();

        protected override void OnSleep() => AppLogic.Current.OnSleep();

        protected override void OnResume() => AppLogic.Current.OnResume();

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e) => AppLogic.Current.OnCrash(e.ExceptionObject as Exception);

        private static void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e) => AppLogic.Current.OnCrash(e.Exception);
    }
}
