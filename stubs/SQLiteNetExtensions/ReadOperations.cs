// Stands in for SQLiteNetExtensions (NuGet, not served here): GetChildren and GetAllWithChildren over sqlite-net.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using SQLite;

namespace SQLiteNetExtensions.Extensions
{
    public static class ReadOperations
    {
        public static void GetChildren<T>(this SQLiteConnection conn, T element, bool recursive = false)
        {
            GetChildren(conn, element, recursive, new HashSet<object>(ReferenceEqualityComparer.Instance));
        }

        public static List<T> GetAllWithChildren<T>(this SQLiteConnection conn, Expression<Func<T, bool>> filter = null, bool recursive = false)
            where T : new()
        {
            var elements = filter == null ? conn.Table<T>().ToList() : conn.Table<T>().Where(filter).ToList();
            foreach (var element in elements)
                conn.GetChildren(element, recursive);
            return elements;
        }

        private static void GetChildren(SQLiteConnection conn, object element, bool recursive, HashSet<object> visited)
        {
            if (element == null || !visited.Add(element))
                return;

            foreach (var relationship in Relationship.Of(element.GetType()))
            {
                var children = relationship.Load(conn, element);
                relationship.Set(element, children);

                if (recursive && relationship.Attribute.IsCascadeRead)
                {
                    foreach (var child in children)
                        GetChildren(conn, child, true, visited);
                }
            }
        }
    }
}
