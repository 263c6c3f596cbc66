using AutoMapper;
using AutoMapper.Internal;
using System;
using System.Linq;
using System.Reflection;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping
{
    public static class DtoMapper
    {
        private static IMapper _autoMapper;

        #region Initialization

        /// <summary>
        /// Must run before any Map call, and NetworkManager.Initialize calls it. It registers every
        /// profile in this assembly.
        /// </summary>
        internal static void Initialize()
        {
            var config = new MapperConfiguration(cfg =>
            {
                // Null source collections stay null instead of becoming empty.
                cfg.AllowNullCollections = true;
                var p = typeof(DtoMapper).GetTypeInfo().Assembly;
                cfg.AddMaps(p);
            });
            _autoMapper = config.CreateMapper();
        }

        #endregion

        /// <summary>
        /// Maps the specified object to its typed destination
        /// </summary>
        /// <typeparam name="T">The type of the destination object</typeparam>
        /// <param name="obj">Source object to be mapped</param>
        /// <returns>The mapped result object</returns>
        public static T Map<T>(object obj)
        {
            return _autoMapper.Map<T>(obj);
        }

        /// <summary>
        /// Maps the specified object to its registered types
        /// </summary>
        /// <param name="obj">Source object to be mapped</param>
        /// <returns>The mapped result object</returns>
        public static object Map(object obj)
        {
            if (obj != null)
            {
                Type sourceType = obj.GetType();
                // The first type map whose source is exactly the runtime type decides the
                // destination. Base types and interfaces are not matched.
                Type destType = _autoMapper.ConfigurationProvider?.Internal().GetAllTypeMaps()?.FirstOrDefault(p => p.SourceType == sourceType)?.DestinationType;
                if (destType != null)
                {
                    return _autoMapper.Map(obj, sourceType, destType);
                }
            }

            // A null object, or one with no registered map, is returned unchanged.
            return obj;
        }

        /// <summary>
        /// Maps the source object to destination
        ///</summary>
        public static void Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            // A null source or destination leaves the destination untouched.
            if (source != null && destination != null)
                _autoMapper.Map(source, destination);
        }
    }
}
