/*
 * Generic repository that stores TData by mapping it to the TDataDb row type. It uses
 * SQLiteNetExtensions' recursive WithChildren calls, so related rows are written, loaded and
 * deleted with their parent. Each operation runs as one InvokeQueryAsync call, which serializes it
 * with every other repository and wraps it in a transaction. Changing operations raise Modified
 * afterwards with the affected TData items. Subclasses supply the AutoMapper profile that the base
 * requires.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
    public abstract class SqlCascadeRepository<TData, TDataDb> : SqlRepositoryBase<TData, TDataDb>, IRepository<TData, TDataDb>
        where TData : new()
        where TDataDb : new()
    {
        public virtual async Task PutAsync(TData item)
        {
            await InvokeQueryAsync(connection =>
            {
                // recursive: true also inserts or replaces the children of children, down the
                // whole cascade graph.
                connection.InsertOrReplaceWithChildren(item.Map<TDataDb>(), recursive: true);
            });

            DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, item);
        }

        public virtual async Task PutAsync(IEnumerable<TData> items)
        {
            await InvokeQueryAsync(connection =>
            {
                connection.InsertOrReplaceAllWithChildren(items.Map<TDataDb>(), recursive: true);
            });

            DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, items);
        }

        public virtual async Task PutAfterCleanAsync(TData item)
        {
            await InvokeQueryAsync(connection =>
            {
                // The delete and the insert share one transaction, so an exception while inserting
                // rolls back the delete as well.
                DeleteAllRecursive(connection);
                connection.InsertWithChildren(item.Map<TDataDb>(), recursive: true);
            });

            // Initialize, rather than AddOrUpdate, tells listeners that the items now replace all
            // earlier content.
            DispatchModifyEvent(RepositoryModifyAction.Initialize, item);
        }

        public virtual async Task PutAfterCleanAsync(IEnumerable<TData> items)
        {
            await InvokeQueryAsync(connection =>
            {
                DeleteAllRecursive(connection);
                connection.InsertAllWithChildren(items.Map<TDataDb>(), recursive: true);
            });

            DispatchModifyEvent(RepositoryModifyAction.Initialize, items);
        }

        public virtual async Task DeleteByKeyAsync(object key)
        {
            TData deletedItem = default(TData);

            await InvokeQueryAsync(connection =>
            {
                // Find loads only the row itself, so the item mapped for the Remove event carries
                // no child collections.
                var item = connection.Find<TDataDb>(key);
                connection.Delete(item, recursive: true);

                deletedItem = item.Map<TData>();
            });

            DispatchModifyEvent(RepositoryModifyAction.Remove, deletedItem);
        }

        public virtual async Task<IEnumerable<TData>> GetAllAsync()
        {
            IEnumerable<TData> result = null;

            await InvokeQueryAsync(connection =>
            {
                // Loads every row with its full child graph; this can be costly for large tables.
                result = connection.GetAllWithChildren<TDataDb>(recursive: true).Map<TData>();
            });

            return result;
        }

        public virtual async Task DeleteAsync(TData item)
        {
            await InvokeQueryAsync(connection =>
            {
                connection.Delete(item.Map<TDataDb>(), recursive: true);
            });

            DispatchModifyEvent(RepositoryModifyAction.Remove, item);
        }

        /// <summary>
        /// The matching items are read first, children included, so the Remove event can carry
        /// them. That read and the delete are two separate InvokeQueryAsync calls.
        /// </summary>
        public virtual async Task DeleteAllAsync(Expression<Func<TDataDb, bool>> query)
        {
            var items = await FindAllAsync(query);

            await InvokeQueryAsync(connection =>
            {
                // TableQuery.Delete runs a single SQL DELETE on the TDataDb rows that match query.
                connection.Table<TDataDb>().Delete(query);
            });

            DispatchModifyEvent(RepositoryModifyAction.Remove, items);
        }

        public virtual async Task<TData> FindAsync(Expression<Func<TDataDb, bool>> query)
        {
            TData result = default(TData);

            await InvokeQueryAsync(connection =>
            {
                // With no match, result stays default(TData), which is null for reference types.
                var item = connection.Table<TDataDb>().Where(query).FirstOrDefault();

                if (item != null)
                {
                    // Fills the relationship properties of the loaded row in place before it is
                    // mapped.
                    connection.GetChildren(item, recursive: true);

                    result = item.Map<TData>();
                }
            });

            return result;
        }

        public virtual async Task<IEnumerable<TData>> FindAllAsync(Expression<Func<TDataDb, bool>> query)
        {
            IEnumerable<TData> result = null;

            await InvokeQueryAsync(connection =>
            {
                // The rows are read into a list first; each row then gets its own child queries.
                // With no match the list is empty and so is the result.
                var items = connection.Table<TDataDb>().Where(query).ToList();

                if (items != null)
                {
                    foreach (var item in items)
                    {
                        connection.GetChildren(item, recursive: true);
                    }

                    result = items.Map<TData>();
                }
            });

            return result;
        }

        public virtual async Task CleanAsync()
        {
            await InvokeQueryAsync(connection =>
            {
                DeleteAllRecursive(connection);
            });

            // Clear is sent with an empty element list.
            DispatchModifyEvent(RepositoryModifyAction.Clear);
        }

        /// <summary>
        /// Removes rows one at a time with recursive delete so that each row's children go too;
        /// enumerating the query loads every row.
        /// </summary>
        private void DeleteAllRecursive(SQLiteConnection connection)
        {
            var items = connection.Table<TDataDb>();
            foreach (var item in items)
                connection.Delete(item, recursive: true);
        }
    }
}
