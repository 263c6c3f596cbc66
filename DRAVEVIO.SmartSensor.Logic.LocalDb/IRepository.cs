/*
 * Declares the asynchronous storage contract the repositories implement, where TData is the type
 * callers pass in and get back and TDataDb is the stored type that query expressions run against.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
    public interface IRepository<TData, TDataDb>
    {
        Task PutAsync(TData item);
        Task PutAsync(IEnumerable<TData> items);

        Task PutAfterCleanAsync(TData item);
        Task PutAfterCleanAsync(IEnumerable<TData> items);

        Task<IEnumerable<TData>> GetAllAsync();
        Task<TData> FindAsync(Expression<Func<TDataDb, bool>> query);
        Task<IEnumerable<TData>> FindAllAsync(Expression<Func<TDataDb, bool>> query);

        Task CleanAsync();
    }
}
