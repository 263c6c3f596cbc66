using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.Connectivity.SDK.Core.Contracts
{
    public interface IListener
    {
    }

    public interface ISDKLogger
    {
        /// <summary>
        /// callerClass and callerMethod are filled by the compiler at the call site, and
        /// callerClass receives the source file path, not a type name. Leave both unset.
        /// </summary>
        void Log(string message, LogLevel logLevel = LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "");

        void Log(string message, byte[] data, LogLevel logLevel = LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "");

        void Log(string message, object parameter, LogLevel logLevel = LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "");
    }

    public enum PlatformType
    {
        Mobile,
        iOS
    }

    internal interface IPlatformServices
    {
        PlatformType Platform { get; }

        Assembly[] GetAssemblies();

        IBleManager ResolveBluetoothLE();

        PermissionsState CheckBluetoothPermissions();

        bool IsBluetoothOn();

        /// <summary>
        /// Nullable: a device type may have no MTU value to resolve.
        /// </summary>
        int? ResolveMtuSize(DeviceType deviceType);

        bool IsReadNotPermittedException(Exception exception);
    }
}
