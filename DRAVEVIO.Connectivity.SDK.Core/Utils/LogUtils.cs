/*
 * Prefixes every SDK message with "[SDK] " and forwards it, along with its level and caller
 * information, to the ISDKLogger held by ConnectivityCoreSdk. That logger is assigned only by Init
 * or SetLogger, so one of them must run before any call here.
 */
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    internal static class LogUtils
    {
        /// <summary>
        /// The caller attributes are filled in at the call site and passed on, so the logger sees
        /// the calling file path and member rather than this class.
        /// </summary>
        internal static void Log(string message, LogLevel logLevel = LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
            var fullMessage = $"[SDK] {message}";
            ConnectivityCoreSdk.Logger.Log(fullMessage, logLevel, callerClass, callerMethod);
        }

        internal static void Log(string message, byte[] data, LogLevel logLevel = LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
            var fullMessage = $"[SDK] {message}";
            ConnectivityCoreSdk.Logger.Log(fullMessage, data, logLevel, callerClass, callerMethod);
        }

        internal static void Log(string message, object parameter, LogLevel logLevel = LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
            var fullMessage = $"[SDK] {message}";
            ConnectivityCoreSdk.Logger.Log(fullMessage, parameter, logLevel, callerClass, callerMethod);
        }
    }
}
