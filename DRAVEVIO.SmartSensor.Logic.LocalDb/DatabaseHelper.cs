/*
 * Owns the one SQLite async connection for the local database and creates its tables. The static
 * constructor resolves the logger and database path and opens the connection. InitializeAsync then
 * initializes DbMapper, creates a table for each [Table] class in the Models namespace and
 * completes _tcs. GetConnectionAsync awaits that task, so callers wait until the tables exist.
 * InitializeAsync must have started and assigned _tcs before anything calls GetConnectionAsync.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Platform;
using Microsoft.Extensions.Logging;
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
    public static class DatabaseHelper
    {
        private const string ModelNamespace = "DRAVEVIO.SmartSensor.Logic.LocalDb.Models";

        private static readonly IAppLogger _logger;
        private static readonly SQLiteAsyncConnection _connection;

        private static TaskCompletionSource<bool> _tcs;

        static DatabaseHelper()
        {
            _logger = DependencyManager.Resolve<IAppLogger>();
            var platformProvider = DependencyManager.Resolve<ISqlitePlatformProvider>();
            var dbPath = platformProvider.GetDatabasePath();
            // The third argument is sqlite-net's storeDateTimeAsTicks, so DateTime columns are
            // stored as tick counts.
            _connection = new SQLiteAsyncConnection(dbPath, GetConnectionFlags(), true);
        }

        public static Task InitializeAsync()
        {
            return Task.Run(async () =>
            {
                // RunContinuationsAsynchronously lets callers awaiting GetConnectionAsync resume
                // on their own threads rather than inline inside TrySetResult.
                _tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                var stopwatch = Stopwatch.StartNew();
                DbMapper.Initialize();

                await CreateTablesAsync(_connection);
                _tcs.TrySetResult(true);

                stopwatch.Stop();
                _logger.Log($"(DBPERFTEST) Initialize DB : {stopwatch.Elapsed.TotalSeconds} secs", LogLevel.Trace);
            });
        }

        internal static async Task<SQLiteAsyncConnection> GetConnectionAsync()
        {
            await _tcs.Task;

            return _connection;
        }

        private static async Task CreateTablesAsync(SQLiteAsyncConnection connection)
        {
            var tableTypes = GetAllTableTypes();

            await connection.CreateTablesAsync(CreateFlags.None, tableTypes.ToArray());
        }

        private static SQLiteOpenFlags GetConnectionFlags()
        {
            // FullMutex makes SQLite serialize use of the connection across threads, on top of the
            // repositories' semaphore.
            return SQLiteOpenFlags.ReadWrite |
                   SQLiteOpenFlags.Create |
                   SQLiteOpenFlags.FullMutex;
        }

        private static IEnumerable<Type> GetAllTableTypes()
        {
            var assembly = typeof(DatabaseHelper).GetTypeInfo().Assembly;
            // Only types whose namespace equals ModelNamespace exactly are scanned, so classes in
            // sub-namespaces get no table.
            var modelClasses = assembly.DefinedTypes.Where(p => p.Namespace.Equals(ModelNamespace));

            foreach (var type in modelClasses)
            {
                // Classes in that namespace without [Table] are skipped.
                if (type.GetCustomAttributes(typeof(TableAttribute)).Any())
                {
                    yield return type.AsType();
                }
            }
        }
    }
}
