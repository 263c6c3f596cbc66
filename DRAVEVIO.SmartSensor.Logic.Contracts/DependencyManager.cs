using Autofac;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    /// <summary>
    /// Gives the logic access to the Autofac container built at the start of the application.
    /// </summary>
    public static class DependencyManager
    {
        private static ILifetimeScope _container;

        public static void Initialize(ILifetimeScope container)
        {
            _container = container;
        }

        /// <summary>
        /// Autofac's Resolve throws when T is not registered. Use the keyed variants below when
        /// null is acceptable.
        /// </summary>
        public static T Resolve<T>()
        {
            return Container.Resolve<T>();
        }

        /// <summary>The keyed component, or default when none is registered for the key (the callers check for null).</summary>
        public static T ResolveKeyed<T>(object key)
        {
            // A null key here goes straight to the container.
            return Container.TryResolveKeyed(key, typeof(T), out object instance) ? (T)instance : default(T);
        }

        public static T ResolveKeyedOrDefault<T>(object key)
        {
            // A null key returns default without asking the container.
            return key != null && Container.TryResolveKeyed(key, typeof(T), out object instance) ? (T)instance : default(T);
        }

        public static bool IsSupported<T>(object key)
        {
            return key != null && Container.IsRegisteredWithKey<T>(key);
        }

        /// <summary>
        /// Every resolve throws until Initialize has run. Calling Initialize again replaces the
        /// container.
        /// </summary>
        private static ILifetimeScope Container =>
            _container ?? throw new System.InvalidOperationException("DependencyManager.Initialize must be called before resolving dependencies");
    }
}
