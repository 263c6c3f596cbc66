using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions
{
    /// <summary>
    /// Service with the characteristic to write to and the one that notifies the answers
    /// </summary>
    public class BluetoothFullAddress
    {
        /// <summary>
        /// For a characteristic that is written to and also sends the notifications.
        /// </summary>
        public BluetoothFullAddress(Guid serviceId, Guid characteristicsId) : this(serviceId, characteristicsId, characteristicsId)
        {
        }

        public BluetoothFullAddress(Guid serviceId, Guid characteristicsId, Guid characteristicsIdNotify)
        {
            WriteAddress = new BluetoothAddress(serviceId, characteristicsId);
            ListenAddress = new BluetoothAddress(serviceId, characteristicsIdNotify);
        }

        internal BluetoothAddress WriteAddress { get; }

        internal BluetoothAddress ListenAddress { get; }
    }

    internal static class BluetoothExtensions
    {
        /// <summary>
        /// Applies when no timeout is given to AddValueUpdatedSafe.
        /// </summary>
        private static readonly TimeSpan DefaultNotifyTimeout = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Keyed by the caller's handler so removal finds the wrapper and timer; adding the same
        /// handler again replaces its entry.
        /// </summary>
        private static readonly ConcurrentDictionary<EventHandler<BleCharacteristicUpdatedEventArgs>, (EventHandler<BleCharacteristicUpdatedEventArgs> Wrapper, Timer Timer)> _subscriptions
            = new ConcurrentDictionary<EventHandler<BleCharacteristicUpdatedEventArgs>, (EventHandler<BleCharacteristicUpdatedEventArgs>, Timer)>();

        #region Transporter
        /// <summary>
        /// Writes the data and hands the first notification that answers it to the callback.
        /// </summary>
        public static Task WriteAndListenSingleNotifyAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback)
        {
            return WriteAndListenAsync(transporter, address, dataToWrite, dataReceivedCallback, true, null);
        }

        /// <summary>
        /// Writes the data and hands every notification to the callback until it returns false (or fails, or no notification comes within the timeout).
        /// </summary>
        public static Task WriteAndListenNotifyUntilCompletedAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, TimeSpan? timeout = null)
        {
            return WriteAndListenAsync(transporter, address, dataToWrite, dataReceivedCallback, false, timeout);
        }

        private static async Task WriteAndListenAsync(BluetoothTransporter transporter, BluetoothFullAddress address, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, bool singleNotify, TimeSpan? timeout)
        {
            // Continuations run asynchronously so the waiting caller does not resume inline inside
            // the notification callback that completes this.
            var isCompleted = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Exception exception = null;

            // Always completes the task, even when stopping fails, so the caller is never left
            // waiting because of a stop error.
            async Task StopAsync()
            {
                try
                {
                    await transporter.StopListenCharacteristicAsync(address.ListenAddress);
                }
                catch (Exception ex)
                {
                    LogUtils.Log(ex.Message, LogLevel.Error);
                }
                finally
                {
                    isCompleted.TrySetResult(true);
                }
            }

            // Listening starts before the write so an answer that comes at once is not missed.
            await transporter.StartListenCharacteristicAsync(address.ListenAddress, async receivedData =>
            {
                var goOn = false;
                try
                {
                    // Null data means no notification came in time; the caller gets it as a
                    // TimeoutException.
                    if (receivedData == null) throw new TimeoutException();
                    // In single notify mode listening ends after the first notification whatever
                    // the callback returns.
                    goOn = await dataReceivedCallback(receivedData) && !singleNotify;
                }
                catch (Exception ex)
                {
                    // Kept and rethrown to the caller once listening stops, not thrown into the
                    // notification handler.
                    exception = ex;
                }
                finally
                {
                    // Listening stops when the callback is done, throws, or only one notification
                    // was wanted.
                    if (!goOn) await StopAsync();
                }

                return goOn;
            }, timeout);

            // A failed write ends listening at once and is reported as a
            // DeviceConnectionException.
            if (!await transporter.WriteToCharacteristicAsync(address.WriteAddress, dataToWrite))
            {
                var device = transporter.DeviceConnection.Device;
                exception = new DeviceConnectionException(device.Id, device.Name, "Write failed");
                await StopAsync();
            }

            // Completes only after StopAsync ran, from either the notification path or the write
            // failure.
            await isCompleted.Task;

            // Only the last exception recorded is thrown.
            if (exception != null) throw exception;
        }
        #endregion

        #region Characteristic
        /// <summary>
        /// These wrappers add no handling; platform exceptions propagate to the caller.
        /// </summary>
        public static Task<byte[]> ReadSafeAsync(this IBleCharacteristic characteristic)
        {
            return characteristic.ReadAsync();
        }

        public static Task<bool> WriteSafeAsync(this IBleCharacteristic characteristic, byte[] data)
        {
            return characteristic.WriteAsync(data);
        }

        public static Task StartUpdatesSafeAsync(this IBleCharacteristic characteristic)
        {
            return characteristic.StartUpdatesAsync();
        }

        public static Task StopUpdatesSafeAsync(this IBleCharacteristic characteristic)
        {
            return characteristic.StopUpdatesAsync();
        }

        /// <summary>
        /// Subscribes the handler; it gets null args when no value comes within the timeout (the default one when none is given, infinite when -1 ms).
        /// </summary>
        public static void AddValueUpdatedSafe(this IBleCharacteristic characteristic, EventHandler<BleCharacteristicUpdatedEventArgs> handler, TimeSpan? timeout = null)
        {
            // Null becomes 30 s, so a timeout is always set below; -1 ms
            // (Timeout.InfiniteTimeSpan) keeps the timer from ever firing.
            timeout = timeout ?? DefaultNotifyTimeout;
            Timer timer = null;
            // Fires once, calling the handler with null args when no value came within the
            // timeout.
            if (timeout.HasValue) timer = new Timer(_ => handler(characteristic, null), null, timeout.Value, Timeout.InfiniteTimeSpan);

            EventHandler<BleCharacteristicUpdatedEventArgs> wrapper = (s, e) =>
            {
                // Each value restarts the countdown, so the timeout measures the gap between
                // notifications.
                timer?.Change(timeout.Value, Timeout.InfiniteTimeSpan);
                handler(s, e);
            };
            _subscriptions[handler] = (wrapper, timer);
            characteristic.ValueUpdated += wrapper;
        }

        public static void RemoveValueUpdatedSafe(this IBleCharacteristic characteristic, EventHandler<BleCharacteristicUpdatedEventArgs> handler)
        {
            // A handler that was never added, or was already removed, is ignored.
            if (_subscriptions.TryRemove(handler, out var subscription))
            {
                // Disposing the timer stops further timeout calls for this handler.
                subscription.Timer?.Dispose();
                characteristic.ValueUpdated -= subscription.Wrapper;
            }
        }
        #endregion

        #region Device and service
        public static async Task<IEnumerable<IBleService>> GetServicesSafeAsync(this IBleDevice device)
        {
            // A null result becomes an empty sequence; exceptions still propagate, unlike
            // GetServiceSafeAsync.
            return await device.GetServicesAsync() ?? Enumerable.Empty<IBleService>();
        }

        public static async Task<IBleService> GetServiceSafeAsync(this IBleDevice device, Guid serviceId)
        {
            try
            {
                // Exceptions are logged and give null, so callers must check for null.
                return await device.GetServiceAsync(serviceId);
            }
            catch (Exception exception)
            {
                LogUtils.Log(exception.Message, LogLevel.Error);
                return null;
            }
        }

        public static async Task<IEnumerable<IBleCharacteristic>> GetCharacteristicsSafeAsync(this IBleService service)
        {
            return await service.GetCharacteristicsAsync() ?? Enumerable.Empty<IBleCharacteristic>();
        }

        public static async Task<IBleCharacteristic> GetCharacteristicSafeAsync(this IBleService service, Guid characteristicId)
        {
            try
            {
                return await service.GetCharacteristicAsync(characteristicId);
            }
            catch (Exception exception)
            {
                LogUtils.Log(exception.Message, LogLevel.Error);
                return null;
            }
        }
        #endregion
    }
}
