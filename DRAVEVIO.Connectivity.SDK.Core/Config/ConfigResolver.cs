/*
 * Maps a device type or communication type ID to one cached instance of its config class. Each of
 * the two resolver helpers, one per registration attribute, scans the SDK assemblies on first use
 * for classes carrying its attribute and records each ID's config type. Later lookups create the
 * config on first request and reuse it afterwards. The assembly list is fetched from the platform
 * services once and shared by both helpers.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DRAVEVIO.Connectivity.SDK.Core.Config
{
    internal static class ConfigResolver
    {
        static ConfigResolver()
        {
            // Platform services are read when the class is first used, so the SDK must have them
            // set before any config lookup.
            _platformServices = ConnectivityCoreSdk.PlatformServices;
        }
        private static readonly IPlatformServices _platformServices;
        private static readonly ResolverHelper<DeviceConfig, RegisterDeviceConfig> _deviceConfigResolver = new ResolverHelper<DeviceConfig, RegisterDeviceConfig>();
        private static readonly ResolverHelper<CommunicationConfig, RegisterCommunicationConfig> _commConfigResolver = new ResolverHelper<CommunicationConfig, RegisterCommunicationConfig>();
        /// <summary>
        /// Filled by whichever helper initializes first and reused by the other, so assemblies are
        /// requested only once.
        /// </summary>
        private static Assembly[] _assemblies;

        internal static DeviceConfig GetDeviceConfig(DeviceType deviceType)
        {
            var result = _deviceConfigResolver.Resolve(deviceType?.ID);
            return result;
        }

        internal static CommunicationConfig GetCommunicationConfig(CommunicationType communicationType)
        {
            var result = _commConfigResolver.Resolve(communicationType?.ID);
            return result;
        }

        private class ResolverHelper<TConfigType, TAttrType> 
            where TConfigType : class
            where TAttrType : RegisterAttribute
        {
            public TConfigType Resolve(string id)
            {
                // A null type, and so a null ID, is rejected before any scanning.
                if (id == null) throw new ArgumentNullException("id argument cannot be null");
                this.Initialize();
                TConfigType result = null;
                
                if (_configTypeMap.ContainsKey(id))
                {
                    var type = _configTypeMap[id];
                    if (!_configInstanceMap.ContainsKey(id))
                    {
                        // The registered config type needs a public parameterless constructor for
                        // this call.
                        var config = Activator.CreateInstance(type) as TConfigType;
                        if (config != null) _configInstanceMap.Add(id, config);
                    }
                    result = _configInstanceMap[id];
                }
                // Reached for an ID with no registration, such as a device type whose config class
                // lacks the attribute.
                if (result == null) throw new NotSupportedException($"{id} is not registred with a valid config");
                return result;
            }

            private void Initialize()
            {
                if (_initialized) return;

                if (_assemblies == null) _assemblies = _platformServices.GetAssemblies();

                Initialize(_assemblies);
            }

            private void Initialize(Assembly[] assemblies)
            {
                var type = typeof(TAttrType);

                foreach (var assembly in assemblies)
                {
                    // Assemblies without the SDK name prefix are skipped, so registrations in them
                    // are never found.
                    if (assembly.ManifestModule.Name.StartsWith("DRAVEVIO.Connectivity.SDK"))
                    {
                        var attrs = new List<Attribute>();
                        foreach (var definedType in assembly.DefinedTypes)
                        {
                            var attr = definedType.GetCustomAttribute(type);

                            if (attr != null) attrs.Add(attr);
                        }

                        if (attrs.Count() == 0)
                        {
                            continue;
                        }

                        foreach (var attr in attrs)
                        {
                            var discoveryInfo = (TAttrType)attr;
                            // Two classes registering the same ID, even in different assemblies,
                            // stop the scan with NotSupportedException.
                            if (_configTypeMap.ContainsKey(discoveryInfo.Id))
                                throw new NotSupportedException("There can not be multiple config registration for same id");
                            _configTypeMap.Add(discoveryInfo.Id, discoveryInfo.TypeOfConfig);
                        }
                    }
                }

                // Set only after every assembly has been scanned without error.
                _initialized = true;
            }

            /// <summary>
            /// ID to registered config type, filled by the scan; the map below caches one created
            /// config per ID.
            /// </summary>
            private readonly Dictionary<string, Type> _configTypeMap = new Dictionary<string, Type>();
            private readonly Dictionary<string, TConfigType> _configInstanceMap = new Dictionary<string, TConfigType>();
            private bool _initialized = false;
        }
    }
}
