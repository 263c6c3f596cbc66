/*
 * Caches one instance per concrete type. Instance<T> returns the stored object for T, or creates
 * one with new T() and stores it for later calls.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    internal class SingletonClass<TDerivedClass> where TDerivedClass : class
    {
        /// <summary>
        /// This field is static per closed generic type, so each SingletonClass&lt;X&gt; base keeps
        /// its own map, created on the first Instance call.
        /// </summary>
        private static Dictionary<Type, object> _identityMap;
        private readonly int _instanceCount = 0;

        protected SingletonClass()
        {
            var instanceCount = _instanceCount + 1;
            _instanceCount = instanceCount;
            if (instanceCount > 1)
            {
                var errorMessage = $"Each class derived from {typeof(TDerivedClass).Name} must be singleton. ";
                throw new NotSupportedException(errorMessage);
            }
        }

        public static T Instance<T>() where T : class, TDerivedClass, new()
        {
            if (_identityMap == null)
                _identityMap = new Dictionary<Type, object>();

            var idDeviceIdentity = typeof(T);
            if (_identityMap.ContainsKey(idDeviceIdentity))
            {
                return _identityMap[idDeviceIdentity] as T;
            }

            var newItem = new T();
            _identityMap.Add(idDeviceIdentity, newItem);
            return newItem;
        }
    }
}
