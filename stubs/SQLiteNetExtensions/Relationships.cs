// Stands in for SQLiteNetExtensions (NuGet, not served here): finds the relationships of a sqlite-net model and their foreign keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    internal class Relationship
    {
        public PropertyInfo Property;
        public RelationshipAttribute Attribute;
        public Type ChildType;
        public bool IsList;
        // OneToOne whose key sits on the origin (origin.Key = child's primary key)
        public PropertyInfo OriginForeignKey;
        // OneToMany, or OneToOne whose key sits on the child (child.Key = origin's primary key)
        public PropertyInfo ChildForeignKey;

        public static IEnumerable<Relationship> Of(Type type)
        {
            foreach (var property in type.GetProperties())
            {
                var attribute = property.GetCustomAttribute<RelationshipAttribute>(true);
                if (attribute == null)
                    continue;

                var isList = attribute is OneToManyAttribute;
                var childType = isList ? property.PropertyType.GetGenericArguments().Single() : property.PropertyType;
                var relationship = new Relationship { Property = property, Attribute = attribute, ChildType = childType, IsList = isList };
                if (!isList)
                    relationship.OriginForeignKey = ForeignKeyTo(type, childType);
                if (relationship.OriginForeignKey == null)
                    relationship.ChildForeignKey = ForeignKeyTo(childType, type)
                        ?? throw new InvalidOperationException($"No foreign key on {childType.Name} for {type.Name}.{property.Name}");
                yield return relationship;
            }
        }

        private static PropertyInfo ForeignKeyTo(Type type, Type target)
        {
            return type.GetProperties().FirstOrDefault(p => p.GetCustomAttribute<ForeignKeyAttribute>()?.ForeignType.IsAssignableFrom(target) == true);
        }

        // The children stored in the database for the origin, found through the foreign key.
        public List<object> Load(SQLiteConnection conn, object origin)
        {
            var childMap = conn.GetMapping(ChildType);
            if (OriginForeignKey != null)
            {
                var key = OriginForeignKey.GetValue(origin);
                var child = key == null ? null : conn.Find(key, childMap);
                return child == null ? new List<object>() : new List<object> { child };
            }

            var originKey = conn.GetMapping(origin.GetType()).PK.GetValue(origin);
            var column = childMap.FindColumnWithPropertyName(ChildForeignKey.Name).Name;
            return conn.Query(childMap, $"select * from \"{childMap.TableName}\" where \"{column}\" = ?", originKey);
        }

        public IEnumerable<object> InMemory(object origin)
        {
            var value = Property.GetValue(origin);
            if (value == null)
                return Enumerable.Empty<object>();
            return IsList ? ((IEnumerable)value).Cast<object>().Where(c => c != null) : new[] { value };
        }

        public void Set(object origin, List<object> children)
        {
            if (!IsList)
            {
                Property.SetValue(origin, children.FirstOrDefault());
                return;
            }

            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(ChildType));
            foreach (var child in children)
                list.Add(child);
            Property.SetValue(origin, list);
        }
    }
}
