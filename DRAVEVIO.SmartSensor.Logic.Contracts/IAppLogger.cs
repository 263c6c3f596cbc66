using Microsoft.Extensions.Logging;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public interface IAppLogger
    {
        void Log(string message, LogLevel logLevel = LogLevel.Information, string className = null, string methodName = null);

        /// <summary>
        /// Two strings without a level match neither overload, so a level must be given along with
        /// details.
        /// </summary>
        void Log(string message, string details, LogLevel logLevel);

        Task SaveLogsAsync();

        string GetLogsInMemory();

        Task<byte[]> GetZippedLogFileContentAsync();

        Task<string> GetProtectedZippedLogFilePathAsync();
    }
}
