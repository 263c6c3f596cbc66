using System;
using Autofac;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Devices;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DRAVEVIO.Connectivity.SDK.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DRAVEVIO.Connectivity.SDK.Devices.Mocks")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DRAVEVIO.Connectivity.SDK.Core.Tests.UnitTests")]

namespace DRAVEVIO.Connectivity.SDK.Core 
{
    ///<summary>
    /// Defines method for initializing ConnectivityCoreSdk   
    ///</summary>
    public abstract class SdkSetup
    {
        /// <summary>
        /// Set by CreateContainer; the Register helpers write into it, so they can only be used
        /// while RegisterAllDependencies and RegisterDependencies run.
        /// </summary>
        private ContainerBuilder _builder;

        internal abstract IPlatformServices ResolvePlatformServices();

        ///<summary>
        /// Creates IOC Container     
        ///</summary>
        public IContainer CreateContainer()
        {
            // Each call starts a fresh builder, so every container built gets its own set of
            // singletons.
            _builder = new ContainerBuilder();
            RegisterAllDependencies(_builder);

            return _builder.Build();
        }

        private void RegisterAllDependencies(ContainerBuilder cb)
        {
            // One shared DeviceManager instance serves both interfaces. Property autowiring with
            // circular dependencies allowed lets it be wired together with types that in turn
            // depend on it.
            RegisterSingleton<IDeviceManager, IInternalDeviceManager,DeviceManager>(true);

            RegisterSingleton<IConnectionManager, ConnectionManager>();
            RegisterSingleton<IScannerManager, ScannerManager>();

            // Called once per container build; the same instance is registered as
            // IPlatformServices and is the source of IBleManager.
            var platformServices = ResolvePlatformServices();
            RegisterSingleton(() => platformServices);
            // ResolveBluetoothLE runs on the first resolve of IBleManager, not while the container
            // is built.
            RegisterSingleton<IBleManager>(() => platformServices.ResolveBluetoothLE());
          
            // Platform registrations run last. In Autofac the last registration for a service wins
            // by default, so a platform can replace any default registered above.
            RegisterDependencies(cb);
        }

        ///<summary>
        /// Uses autofac to register types that are the responsibility of the platform. This method have to be closed within the API level.   
        ///</summary>
        protected virtual void RegisterDependencies(ContainerBuilder cb)
        {
        }

        /// <summary>
        /// Registers a type to be created every time it is called from the container.       
        /// </summary>
        /// <param name="TInterface">Interface to register</param>
        /// <param name="TImplementor">The implementation of interface</param>
        protected void Register<TInterface, TImplementor>() where TInterface : class where TImplementor : TInterface
        {
            _builder.RegisterType(typeof(TImplementor)).As<TInterface>();
        }

        /// <summary>
        /// Registers a type to be as a singleton instance within the application from the container.       
        /// </summary>
        /// <param name="TInterface">Interface to register</param>
        /// <param name="TImplementor">The implementation of interface</param>
        protected void RegisterSingleton<TInterface, TImplementor>() where TInterface : class where TImplementor : TInterface
        {
            _builder.RegisterType(typeof(TImplementor)).As<TInterface>().SingleInstance();
        }

        /// <summary>
        /// Registers a type to be as a singleton instance within the application from the container.       
        /// </summary>
        /// <param name="TInterface1">Interface to register</param>
        /// <param name="TInterface2">Interface to register</param>
        /// <param name="TImplementor">The implementation of both interfaces</param>
        /// <param name="hasCircularDependencies">Optional parameter for enabling autowire to deal with circular dependencies</param>
        protected void RegisterSingleton<TInterface1, TInterface2, TImplementor>(bool hasCircularDependencies = false) where TInterface2 : TInterface1 where TImplementor : TInterface1, TInterface2
        {
            var resolved = _builder.RegisterType(typeof(TImplementor)).As<TInterface1>().As<TInterface2>().SingleInstance();
            if (hasCircularDependencies)
                resolved.PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);
        }

        /// <summary>
        /// Registers an instance as a singleton instance within the application.       
        /// </summary>
        protected void RegisterSingleton<T>(Func<T> instanceResolver) where T : class
        {
            // The factory runs on the first resolve and its result is reused; it is not invoked at
            // registration time.
            _builder.Register<T>(c => instanceResolver()).As<T>().SingleInstance();
        }
    }
}
