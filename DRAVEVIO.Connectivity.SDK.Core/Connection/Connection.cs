using System;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection
{
    /// <summary>
    /// Processors reach the connected device and its discovered data through this property.
    /// </summary>
    internal interface ITransporter
    {
        IDeviceConnection DeviceConnection { get; }
    }

    public interface IDeviceConnection : IDisposable
    {
        Device Device { get; }

        /// <summary>
        /// Non-generic dictionary, so keys and values come back as object and must be cast.
        /// </summary>
        IDictionary Data { get; }

        Task<bool> IsActiveAsync();

        /// <summary>
        /// Parameter and listener are optional; when omitted the command receives default(TInput)
        /// and default(TListener).
        /// </summary>
        Task<TOutput> ExecuteCommandAsync<TDeviceType, TListener, TInput, TOutput>(IDeviceCommand<TDeviceType, TListener, TInput, TOutput> command, TInput parameter = default,
            TListener listener = default, CancellationToken cancellationToken = default)
            where TDeviceType : DeviceType
            where TListener : IDeviceCommandListener;
    }

    public interface IDeviceConnection<TConnection> : IDeviceConnection
    {
        TConnection Connection { get; }
    }

    public interface IConnectionListener : IListener
    {
        void OnDeviceConnected(Device device, IDeviceConnection connection);

        void OnDeviceDisconnected(Device device);

        void OnDeviceConnectionFailed(Device device);
    }

    internal interface IConnector
    {
        Task<IDeviceConnection> OpenConnectionAsync(Device device, bool pairWithDevice);

        Task<bool> CloseConnectionAsync(Device device);

        void SetConnectorListener(IConnectionListener listener);

        TimeSpan ConnectionTimeout { get; set; }
    }

    public interface IConnectionManager
    {
        /// <summary>
        /// Nullable so callers can leave the pairing choice unspecified instead of forcing true or
        /// false.
        /// </summary>
        Task<IDeviceConnection> GetConnectionAsync(Device device, bool? pairWithDevice = null);

        Task<bool> CloseConnectionAsync(Device device);

        Task CloseAllConnectionsAsync();

        void AddConnectionListener(Device device, IConnectionListener listener);

        void RemoveConnectionListener(Device device, IConnectionListener listener = null);

        /// <summary>
        /// Same setting as on IConnector, exposed for public callers.
        /// </summary>
        TimeSpan ConnectionTimeout { get; set; }
    }
}
