/*
 * Builds one AutoMapper instance from the mapping profiles found in this assembly and sends every
 * conversion to T through it, so Initialize must run before Map.
 */
using System.Reflection;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping
{
    internal static class DbMapper
    {
        private static IMapper _autoMapper;
        
        internal static void Initialize()
        {
            var mapperConfiguration = new MapperConfiguration(cfg =>
            {
                var assembly = typeof(DbMapper).GetTypeInfo().Assembly;
                cfg.AddMaps(assembly);
            });
            _autoMapper = mapperConfiguration.CreateMapper();
        }

        /// <summary>
        /// Throws if Initialize has not yet set _autoMapper.
        /// </summary>
        internal static T Map<T>(object obj)
        {
            return _autoMapper.Map<T>(obj);
        }
    }
}
