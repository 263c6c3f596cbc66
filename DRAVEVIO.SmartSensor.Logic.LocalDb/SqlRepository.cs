/*
 * Flat counterpart of SqlCascadeRepository. It offers the same IRepository operations but uses
 * plain sqlite-net calls that touch only TDataDb rows, never related tables. Each call goes
 * through InvokeQueryAsync, and changing calls raise Modified afterwards. Only PutAsync(TData) and
 * FindAllAsync can be overridden.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
    public abstract class SqlRepository<TData, TDataDb> : SqlRepositoryBase<TData, TDataDb>, IRepository<TData, TDataDb>
        where TData : new()
        where TDataDb : new()
    {
        public virtual async Task PutAsync(TData item)
        {
            await InvokeQueryAsync(connection =>
            {
                connection.InsertOrReplace(item.Map<TDataDb>());
            });

            DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, item);
        }

        public async Task PutAsync(IEnumerable<TData> items)
        {
            await InvokeQueryAsync(connection =>
            {
                // The "OR REPLACE" extra makes each insert an INSERT OR REPLACE, so rows with an
                // existing key are overwritten instead of failing.
                connection.InsertAll(items.Map<TDataDb>(), "OR REPLACE", runInTransaction: true);
            });

            DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, items);
        }

        public async Task PutAfterCleanAsync(TData item)
        {
            await InvokeQueryAsync(connection =>
            {
                // Clearing and inserting share one transaction, so if the insert throws, the old
                // rows come back.
                connection.DeleteAll<TDataDb>();
                // Plain Insert is enough here because the table was emptied just before.
                connection.Insert(item.Map<TDataDb>());
            });

            DispatchModifyEvent(RepositoryModifyAction.Initialize, item);
        }

        public async Task PutAfterCleanAsync(IEnumerable<TData> items)
        {
            await InvokeQueryAsync(connection =>
            {
                connection.DeleteAll<TDataDb>();
                connection.InsertAll(items.Map<TDataDb>(), runInTransaction: true);
            });

            DispatchModifyEvent(RepositoryModifyAction.Initialize, items);
        }

        public async Task DeleteByKeyAsync(object key)
        {
            TData deletedItem = default(TData);

            await InvokeQueryAsync(connection =>
            {
                // Looks the row up by primary key so that it can be mapped and sent with the
                // Remove event.
                var item = connection.Find<TDataDb>(key);
                connection.Delete(item);

                deletedItem = item.Map<TData>();
            });

            DispatchModifyEvent(RepositoryModifyAction.Remove, deletedItem);
        }

        public async Task<IEnumerable<TData>> GetAllAsync()
        {
            IEnumerable<TData> result = null;

            await InvokeQueryAsync(connection =>
            {
                // Table<TDataDb>() is a lazy query; Map enumerates it here, inside the lock, and
                // returns a materialized list.
                result = connection.Table<TDataDb>().Map<TData>();
            });

            return result;
        }

        public async Task DeleteAsync(TData item)
        {
            await InvokeQueryAsync(connection =>
            {
                connection.Delete(item.Map<TDataDb>());
            });

            DispatchModifyEvent(RepositoryModifyAction.Remove, item);
        }

        public async Task<TData> FindAsync(Expression<Func<TDataDb, bool>> query)
        {
            TData result = default(TData);

            await InvokeQueryAsync(connection =>
            {
                // FirstOrDefault runs the query with a limit of one row.
                result = connection.Table<TDataDb>().Where(query).FirstOrDefault().Map<TData>();
            });

            return result;
        }

        public virtual async Task<IEnumerable<TData>> FindAllAsync(Expression<Func<TDataDb, bool>> query)
        {
            IEnumerable<TData> result = null;

            await InvokeQueryAsync(connection =>
            {
                // As in GetAllAsync, mapping enumerates the query while the connection is still
                // held.
                result = connection.Table<TDataDb>().Where(query).Map<TData>();
            });

            return result;
        }

        public async Task CleanAsync()
        {
            await InvokeQueryAsync(connection =>
            {
                // Removes every row of the table; listeners get Clear with an empty list.
                connection.DeleteAll<TDataDb>();
            });

            DispatchModifyEvent(RepositoryModifyAction.Clear);
        }
    }
}
