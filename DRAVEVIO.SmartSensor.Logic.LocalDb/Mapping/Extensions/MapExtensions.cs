/*
 * Extends AutoMapper map creation with two conventions found by reflection. Properties marked with
 * SerializeAttribute map between a byte array on one side and an object on the other. If the
 * source type has marked properties, their bytes are deserialized into the attribute's type;
 * otherwise the destination's marked properties are filled by serializing the same-named source
 * property. Every DateTime or nullable DateTime property on the destination is normalized to UTC.
 * Both CreateMapExt overloads apply these conventions and can also apply them to the reverse map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AutoMapper;
using Xamarin.Forms.Internals;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions
{
    public static class MapExtensions
    {
        /// <summary>
        /// Starts a new map on the profile, and twoWay defaults to true, unlike the reverseMap flag
        /// of the other overload.
        /// </summary>
        public static IMappingExpression<TSource, TDestination> CreateMapExt<TSource, TDestination>(this Profile profile, bool twoWay = true)
        {
            var mapping = profile.CreateMap<TSource, TDestination>();
            CreateSerializationMappings<TSource, TDestination>(mapping);
            CreateDateTimeMappings<TSource, TDestination>(mapping);
            if (twoWay)
            {
                // ReverseMap yields a separate map with the types swapped, so the conventions must
                // be applied to it again; the forward map is still what gets returned.
                var mappingReserverMap = mapping.ReverseMap();
                CreateSerializationMappings<TDestination, TSource>(mappingReserverMap);
                CreateDateTimeMappings<TDestination, TSource>(mappingReserverMap);
            }
         
            return mapping;
        }

        /// <summary>
        /// Adds the conventions to a map expression that already exists, and the same expression is
        /// returned so further ForMember calls can be chained.
        /// </summary>
        public static IMappingExpression<TSource, TDestination> CreateMapExt<TSource, TDestination>(this IMappingExpression<TSource, TDestination> mapping, bool reverseMap = false)
        {
            CreateSerializationMappings<TSource, TDestination>(mapping);
            CreateDateTimeMappings<TSource, TDestination>(mapping);
            if (reverseMap)
            {
                var reverseMapping = mapping.ReverseMap();
                CreateSerializationMappings<TDestination, TSource>(reverseMapping);
                CreateDateTimeMappings<TDestination, TSource>(reverseMapping);
            }

            return mapping;
        }

        private static void CreateSerializationMappings<TSource, TDestination>(IMappingExpression<TSource, TDestination> mapping)
        {
            // The source side is checked first, so if both types carry marked properties only the
            // deserializing direction is configured.
            var props = GetPropertiesHaveSerializeAttr<TSource>();
            if (props.Any())
            {
                foreach (var prop in props)
                {
                    var attr = prop.GetCustomAttribute<SerializeAttribute>();
                    // The member name is looked up on both types, so the destination needs a
                    // property with the same name as the marked source property.
                    mapping.ForMember(prop.Name, c => c.MapFrom(p => Deserialize(p, prop.Name, attr.Type)));
                }
            }
            else
            {
                var destinationProps = GetPropertiesHaveSerializeAttr<TDestination>();
                if (destinationProps.Any())
                {
                    foreach (var prop in destinationProps)
                    {
                        // At map time the source must have a property with this same name, because
                        // Serialize reads it by name.
                        mapping.ForMember(prop.Name, c => c.MapFrom(p => Serialize(p, prop.Name)));
                    }
                }
            }
        }

        private static IEnumerable<System.Reflection.PropertyInfo> GetPropertiesHaveSerializeAttr<TSource>()
        {
            // GetProperties with no flags returns only public instance properties.
            return typeof(TSource).GetProperties()
                .Where(p => p.GetCustomAttributes<SerializeAttribute>().Any());
        }

        private static object Serialize<TSource>(TSource source, string propName)
        {
            var prop = source.GetType().GetProperty(propName).GetValue(source);
            return prop.Serialize();
        }

        private static object Deserialize<TSource>(TSource source, string propName, Type destinitionType)
        {
            // A property value that is not a byte array reaches the Deserialize extension as null.
            var bytes = source.GetType().GetProperty(propName).GetValue(source) as byte[];
            return bytes.Deserialize(destinitionType);
        }

        private static void CreateDateTimeMappings<TSource, TDestination>(IMappingExpression<TSource, TDestination> mapping)
        {
            // Only the destination's property types are inspected, and MapDateTime later reads the
            // same-named property from the source.
            typeof(TDestination).GetProperties().
                Where(p => (p.PropertyType == typeof(DateTime) || p.PropertyType == typeof(DateTime?))).ForEach(prop =>
            {
                mapping.ForMember(prop.Name, c => c.MapFrom(p => MapDateTime(p, prop.Name)));
            });

        }

        private static object MapDateTime<TSource>(TSource source, string propName)
        {
            // The source property must hold a DateTime or be null, because a boxed DateTime
            // unboxes to DateTime? and a null value is returned as null.
            var value = (DateTime?)source.GetType().GetProperty(propName).GetValue(source);
            if (!value.HasValue)
                return value;
            var dateTimeValue = value.Value;
            // default(DateTime) equals DateTime.MinValue, so only that value and MaxValue are
            // returned unchanged.
            if (dateTimeValue != default(DateTime) && dateTimeValue != DateTime.MinValue && dateTimeValue != DateTime.MaxValue)
            {
                // Unspecified times are treated as already UTC and only relabeled: 10:00
                // Unspecified becomes 10:00 Utc, while 10:00 Local at UTC+2 becomes 08:00 Utc.
                if (dateTimeValue.Kind == DateTimeKind.Unspecified)
                    return DateTime.SpecifyKind(dateTimeValue, DateTimeKind.Utc);
                return dateTimeValue.ToUniversalTime();
            }
            return dateTimeValue;
        }
    }
}
