using System;
using System.IO;
using Autofac;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Platform;
using DRAVEVIO.SmartSensor.UI.Phone.Navigation;
using DRAVEVIO.SmartSensor.UI.Phone.Platform;

namespace DRAVEVIO.SmartSensor.UI.Phone
{
    /// <summary>
    /// This machine's side of the app: navigation, popups and the platform services.
    /// </summary>
    public class PhoneModule : Module
    {
        public TextWriter Output { get; set; } = Console.Out;

        protected override void Load(ContainerBuilder builder)
        {
            builder.Register(c => new NavigationManager(Output)).As<INavigationManager>().AsSelf().SingleInstance();
            builder.Register(c => new PopupManager(Output)).As<IPopupManager>().AsSelf().SingleInstance();
            builder.Register(c => new ConsolePlatform(Output)).AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<LocalStorage>().As<ILocalStorage>().SingleInstance();
            builder.RegisterType<SqlitePlatformProvider>().As<ISqlitePlatformProvider>().SingleInstance();
            builder.RegisterType<DeviceParameters>().As<IDeviceParameters>().As<IAppParameters>().SingleInstance();
        }
    }
}
