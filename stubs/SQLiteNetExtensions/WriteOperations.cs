// Stands in for SQLiteNetExtensions (NuGet, not served here): the Insert*/InsertOrReplace*WithChildren calls and the cascading Delete over sqlite-net.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace SQLiteNetExtensions.Extensions
{
    public static class WriteOperations
    {
        public static void InsertWithChildren(this SQLiteConnection conn, object element, bool recursive = false)
        {
            conn.RunInTransaction(() => Save(conn, element, false, recursive, NewVisited()));
        }

        public static void InsertOrReplaceWithChildren(this SQLiteConnection conn, object element, bool recursive = false)
        {
            conn.RunInTransaction(() => Save(conn, element, true, recursive, NewVisited()));
        }

        public static void InsertAllWithChildren(this SQLiteConnection conn, IEnumerable elements, bool recursive = false)
        {
            var visited = NewVisited();
            conn.RunInTransaction(() =>
            {
                foreach (var element in elements)
                    Save(conn, element, false, recursive, visited);
            });
        }

        public static void InsertOrReplaceAllWithChildren(this SQLiteConnection conn, IEnumerable elements, bool recursive = false)
        {
            var visited = NewVisited();
            conn.RunInTransaction(() =>
            {
                foreach (var element in elements)
                    Save(conn, element, true, recursive, visited);
            });
        }

        // The children to delete with the element are the ones stored for it in the database.
        public static void Delete(this SQLiteConnection conn, object element, bool recursive)
        {
            conn.RunInTransaction(() => Delete(conn, element, recursive, NewVisited()));
        }

        private static HashSet<object> NewVisited() => new HashSet<object>(ReferenceEqualityComparer.Instance);

        private static void Delete(SQLiteConnection conn, object element, bool recursive, HashSet<object> visited)
        {
            if (element == null || !visited.Add(element))
                return;

            if (recursive)
            {
                foreach (var relationship in Relationship.Of(element.GetType()).Where(r => r.Attribute.IsCascadeDelete))
                {
                    foreach (var child in relationship.Load(conn, element))
                        Delete(conn, child, true, visited);
                }
            }

            conn.Delete(element);
        }

        private static void Save(SQLiteConnection conn, object element, bool replace, bool recursive, HashSet<object> visited)
        {
            if (element == null || !visited.Add(element))
                return;

            var relationships = Relationship.Of(element.GetType()).ToList();
            foreach (var relationship in relationships.Where(r => r.OriginForeignKey != null))
            {
                var child = relationship.InMemory(element).FirstOrDefault();
                if (child == null)
                    continue;
                if (recursive && relationship.Attribute.IsCascadeInsert)
                    Save(conn, child, replace, true, visited);
                relationship.OriginForeignKey.SetValue(element, conn.GetMapping(child.GetType()).PK.GetValue(child));
            }

            InsertElement(conn, element, replace);

            var key = conn.GetMapping(element.GetType()).PK.GetValue(element);
            foreach (var relationship in relationships.Where(r => r.ChildForeignKey != null))
            {
                if (relationship.Property.GetValue(element) == null)
                    continue;

                var children = relationship.InMemory(element).ToList();
                foreach (var child in children)
                {
                    relationship.ChildForeignKey.SetValue(child, key);
                    if (recursive && relationship.Attribute.IsCascadeInsert)
                        Save(conn, child, replace, true, visited);
                    else
                        conn.Update(child);
                }

                UnlinkOthers(conn, relationship, key, children);
            }
        }

        // Children stored for this origin that are no longer in its list lose their foreign key.
        private static void UnlinkOthers(SQLiteConnection conn, Relationship relationship, object key, List<object> keep)
        {
            var childMap = conn.GetMapping(relationship.ChildType);
            var column = childMap.FindColumnWithPropertyName(relationship.ChildForeignKey.Name).Name;
            var keptKeys = keep.Select(c => childMap.PK.GetValue(c)).ToList();
            var sql = $"update \"{childMap.TableName}\" set \"{column}\" = null where \"{column}\" = ?";
            if (keptKeys.Count > 0)
                sql += $" and \"{childMap.PK.Name}\" not in ({string.Join(",", keptKeys.Select(_ => "?"))})";
            conn.Execute(sql, new[] { key }.Concat(keptKeys).ToArray());
        }

        private static void InsertElement(SQLiteConnection conn, object element, bool replace)
        {
            var map = conn.GetMapping(element.GetType());
            var key = map.PK?.GetValue(element);
            var isKeySet = key != null && !Equals(key, Default(map.PK.ColumnType));
            if (replace && (map.PK == null || !map.PK.IsAutoInc || isKeySet))
                conn.InsertOrReplace(element);
            else
                conn.Insert(element);
        }

        private static object Default(System.Type type) => type.IsValueType ? System.Activator.CreateInstance(type) : null;
    }
}
