using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using PCLStorage;

namespace DRAVEVIO.SmartSensor.Logic.Log
{
    /// <summary>
    /// The app log: lines are kept in memory, appended to the log file of the app data folder on SaveLogsAsync
    /// and sent zipped with app log reports.
    /// </summary>
    public class Logger : IAppLogger, INetworkLogger, ISDKLogger
    {
        private const string LogFileName = "SmartSensor.log";
        private const string ZipFileName = "SmartSensorLogs.zip";
        /// <summary>
        /// Once the list is full, the oldest line is dropped for each new one.
        /// </summary>
        private const int MaxLinesInMemory = 2000;

        private readonly List<string> _lines = new List<string>();
        private readonly SemaphoreSlim _fileLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Counts lines added since the last save and never goes above MaxLinesInMemory. After 2500
        /// unsaved lines it reads 2000, so the last 2000 are written and the first 500 are lost.
        /// </summary>
        private int _unsavedLines;

        public LogLevel MinimumLevel { get; set; } = LogLevel.Debug;

        public void Log(string message, LogLevel logLevel = LogLevel.Information, string className = null, string methodName = null)
        {
            // With the default Debug level, Trace lines are dropped.
            if (logLevel < MinimumLevel) return;

            var source = string.Join(".", new[] { className, methodName }.Where(p => !string.IsNullOrEmpty(p)));
            var line = $"{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss.fff} [{logLevel}] {(source.Length > 0 ? source + ": " : string.Empty)}{message}";
            // The list and the counter change under one lock, so SaveLogsAsync always sees them as
            // a matching pair.
            lock (_lines)
            {
                _lines.Add(line);
                _unsavedLines = Math.Min(_unsavedLines + 1, MaxLinesInMemory);
                if (_lines.Count > MaxLinesInMemory) _lines.RemoveAt(0);
            }
        }

        public void Log(string message, string details, LogLevel logLevel) => Log($"{message}: {details}", logLevel);

        void ISDKLogger.Log(string message, LogLevel logLevel, string callerClass, string callerMethod) =>
            Log(message, logLevel, Path.GetFileNameWithoutExtension(callerClass), callerMethod);

        void ISDKLogger.Log(string message, byte[] data, LogLevel logLevel, string callerClass, string callerMethod) =>
            Log($"{message} {(data == null ? "null" : BitConverter.ToString(data))}", logLevel, Path.GetFileNameWithoutExtension(callerClass), callerMethod);

        void ISDKLogger.Log(string message, object parameter, LogLevel logLevel, string callerClass, string callerMethod) =>
            Log($"{message} {JsonConvert.SerializeObject(parameter)}", logLevel, Path.GetFileNameWithoutExtension(callerClass), callerMethod);

        public string GetLogsInMemory()
        {
            lock (_lines)
                return string.Join(Environment.NewLine, _lines);
        }

        public async Task SaveLogsAsync()
        {
            string[] unsaved;
            lock (_lines)
            {
                // E.g. with 2000 lines and 30 unsaved, 1970 are skipped and the last 30 are taken.
                // The reset happens in the same lock, so lines logged during the file write count
                // toward the next save.
                unsaved = _lines.Skip(_lines.Count - _unsavedLines).ToArray();
                _unsavedLines = 0;
            }
            if (unsaved.Length == 0) return;

            // The semaphore serialises the file appends and the zip read.
            await _fileLock.WaitAsync();
            try
            {
                var file = await FileSystem.Current.LocalStorage.CreateFileAsync(LogFileName, CreationCollisionOption.OpenIfExists);
                using (var stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                {
                    // Moving to the end makes each save an append.
                    stream.Seek(0, SeekOrigin.End);
                    var bytes = Encoding.UTF8.GetBytes(string.Join(Environment.NewLine, unsaved) + Environment.NewLine);
                    await stream.WriteAsync(bytes, 0, bytes.Length);
                }
            }
            finally
            {
                _fileLock.Release();
            }
        }

        public async Task<byte[]> GetZippedLogFileContentAsync()
        {
            // Saved first so the zip holds the in-memory lines. This runs before the wait because
            // SaveLogsAsync takes the same semaphore, which is not reentrant.
            await SaveLogsAsync();
            await _fileLock.WaitAsync();
            try
            {
                var file = await FileSystem.Current.LocalStorage.CreateFileAsync(LogFileName, CreationCollisionOption.OpenIfExists);
                using (var zip = new MemoryStream())
                {
                    // leaveOpen keeps the memory stream usable after the archive is disposed. The
                    // archive must be disposed before ToArray so the zip is complete.
                    using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                    using (var entry = archive.CreateEntry(LogFileName).Open())
                    using (var log = await file.OpenAsync(PCLStorage.FileAccess.Read))
                        await log.CopyToAsync(entry);
                    return zip.ToArray();
                }
            }
            finally
            {
                _fileLock.Release();
            }
        }

        public async Task<string> GetProtectedZippedLogFilePathAsync()
        {
            var content = await GetZippedLogFileContentAsync();
            // ReplaceExisting overwrites the zip from any earlier call.
            var file = await FileSystem.Current.LocalStorage.CreateFileAsync(ZipFileName, CreationCollisionOption.ReplaceExisting);
            using (var stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                await stream.WriteAsync(content, 0, content.Length);
            return file.Path;
        }
    }
}
