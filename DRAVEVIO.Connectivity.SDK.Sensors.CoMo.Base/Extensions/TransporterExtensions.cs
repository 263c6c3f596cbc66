/*
 * Connects BluetoothTransporter write-and-notify operations to an IDataReceivedDispatcher. The
 * dispatcher receives each notification along with the caller's OnDataReceivedHandler and decides
 * whether listening continues. The first method subscribes, runs the write, waits on a
 * TaskCompletionSource set from the notification callback, and rethrows any exception that
 * callback captured. The other two methods forward to the transporter's own overloads.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions
{
    internal static class TransporterExtensions
    {
        public static async Task WriteWithActionAndListenUntilCompleteAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, Func<Task> writeOperation, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher)
        {
            // This is completed once listening ends. The exception variable is shared with the
            // callback and is read only after this task completes.
            var isCompleted = new TaskCompletionSource<bool>();
            Exception exception = null;
            // Subscribing before writeOperation runs means a quick reply cannot arrive with no
            // listener attached.
            await transporter.StartListenCharacteristicAsync(address.ListenAddress, async receivedData =>
            {
                var goOn = false;
                try
                {
                    // A null notification is treated as a timeout, which also ends listening
                    // because goOn stays false.
                    if (receivedData == null) throw new TimeoutException();
                    goOn = await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback);
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
                finally
                {
                    // goOn is false either when the dispatcher says stop or when anything threw,
                    // so both paths unsubscribe.
                    if (!goOn)
                    {
                        try
                        {
                            await transporter.StopListenCharacteristicAsync(address.ListenAddress, false);
                        }
                        catch (Exception ex)
                        {
                            LogUtils.Log($"{ex.Message}", LogLevel.Error);
                        }
                        finally
                        {
                            // This sits in a finally block so the awaiting method resumes even if
                            // unsubscribing failed; that failure is only logged.
                            isCompleted.TrySetResult(true);
                        }
                    }
                }

                return true;
            });

            await writeOperation();
            await isCompleted.Task;

            if (exception != null)
                throw exception;
        }

        public static async Task WriteAndListenSingleNotifyAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher)
        {
            // Forwards to the core overload, turning each notification into a dispatcher call.
            await transporter.WriteAndListenSingleNotifyAsync(address, dataToWrite, async receivedData =>await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback));
        }

        public static async Task WriteAndListenNotifyUntilCompletedAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher, TimeSpan? timeout = null)
        {
            await transporter.WriteAndListenNotifyUntilCompletedAsync(address, dataToWrite, async receivedData => await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback), timeout);
        }
    }
}
