/*
 * Two base classes for the repositories. The non-generic one runs each database action on a worker
 * thread, behind one app-wide semaphore, inside a transaction on the shared connection from
 * DatabaseHelper, and logs how long it took. The generic one adds the Modified event and raises it
 * on the UI main thread with a list of the affected items.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping;
using AutoMapper;
using Microsoft.Extensions.Logging;
using SQLite;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
    public abstract class SqlRepositoryBase<TData, TDataDb> : SqlRepositoryBase
    {
        /// <summary>
        /// Static, so there is one handler list per TData and TDataDb pair. Every repository
        /// instance of that pair shares the same subscribers and notifies them.
        /// </summary>
        private static event RepositoryModifiedEventHandler<TData> ModifiedEventHandler;

        protected void DispatchModifyEvent(RepositoryModifyAction action)
        {
            // An empty array, so handlers always receive a list and never null.
            DispatchModifyEvent(action, new TData[0]);
        }

        protected void DispatchModifyEvent(RepositoryModifyAction action, TData element)
        {
            DispatchModifyEvent(action, new[] { element });
        }

        protected void DispatchModifyEvent(RepositoryModifyAction action, System.Collections.Generic.IEnumerable<TData> elements)
        {
            // BeginInvokeOnMainThread only queues the call, so handlers run later on the UI
            // thread, after the awaiting caller may already have moved on.
            Device.BeginInvokeOnMainThread(() =>
            {
                // ToList hands handlers their own copy of the elements, taken when the handler
                // runs.
                ModifiedEventHandler?.Invoke(action, elements.ToList());
            });
        }

        public event RepositoryModifiedEventHandler<TData> Modified
        {
            add => ModifiedEventHandler += value;
            remove => ModifiedEventHandler -= value;
        }
    }

    public abstract class SqlRepositoryBase
    {
        /// <summary>
        /// Each repository must supply an AutoMapper Profile; it is not called in this class.
        /// </summary>
        protected abstract Profile ProvideMapProfile();

        /// <summary>
        /// One semaphore with a count of 1 is shared by every repository type, so only one database
        /// action runs at a time across the app.
        /// </summary>
        private static readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        private static readonly IAppLogger _logger = DependencyManager.Resolve<IAppLogger>();

        protected async Task InvokeQueryAsync(Action<SQLiteConnection> action, [CallerMemberName]string callerName="")
        {
            try
            {
                await _semaphore.WaitAsync();
                
                await Task.Run(async () =>
                {
                    var stopwatch = Stopwatch.StartNew();
                    // Waits until InitializeAsync has created the tables.
                    var asyncConnection = await DatabaseHelper.GetConnectionAsync();
                    // The action receives the synchronous SQLiteConnection. An exception rolls the
                    // transaction back and reaches the caller, while the finally block still
                    // releases the semaphore.
                    await asyncConnection.RunInTransactionAsync(connection => { action(connection); });

                    stopwatch.Stop();

                    _logger.Log($"(DBPERFTEST) {GetType().Name} {callerName} : {stopwatch.Elapsed.TotalSeconds} secs", LogLevel.Trace);
                });
            }
            finally
            {
                _semaphore.Release();
            }
        }
    }
}
