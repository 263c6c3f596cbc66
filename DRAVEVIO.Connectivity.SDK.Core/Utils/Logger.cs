using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    internal class Logger : ISDKLogger
    {
        public void Log(string message, LogLevel logLevel = LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
#if DEBUG
            Debug.WriteLine(message);
#endif
        }

        public void Log(string message, byte[] data, LogLevel logLevel = LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
            var byteArrayString = data != null ? BitConverter.ToString(data) : "[]";
            Log($"{message} {byteArrayString}", logLevel, callerClass, callerMethod);
        }

        public void Log(string message, object parameter, LogLevel logLevel = LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "")
        {
            Log($"{message} {JsonConvert.SerializeObject(parameter)}", logLevel, callerClass, callerMethod);
        }
    }
}
