/*
 * Extension shortcuts onto DbMapper. Any IEnumerable argument binds to the more specific overload
 * and comes back as List<T>; other objects are mapped singly.
 */
using System.Collections;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Utils
{
    public static class MapUtils
    {
        public static T Map<T>(this object obj)
        {
            return DbMapper.Map<T>(obj);
        }

        public static List<T> Map<T>(this IEnumerable objs)
        {
            return DbMapper.Map<List<T>>(objs);
        }
    }
}
