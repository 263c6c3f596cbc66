/*
 * Base for jobs that connect to one SDK device, run commands on it and then disconnect, reporting
 * status, failures and the end to the subclass and the callback. ExecuteAsync stores Parameter and
 * Callback and hands control to the subclass's ExecuteJobAsync. That method calls BeginAsync to
 * find the device, pause scanning, register this object as a connection listener and open the
 * connection. It then runs ExecuteCommandAsync and finishes with EndAsync. Connection and command
 * failures pass through EndWithErrorMessage, which shows an optional popup and then calls EndAsync
 * unsuccessfully. _isActive is shared by all of these and decides what begins, what ends and what
 * gets reported.
 */
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Devices;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common
{
    /// <summary>
    /// Implements IConnectionListener so that, while a job is active, the connection manager can
    /// report connect, disconnect, step and failure events to it.
    /// </summary>
    public abstract class SdkJobBase<TParameter, TCallback> : ISdkJob<TParameter, TCallback>, IConnectionListener
        where TParameter : SdkJobParameterBase where TCallback : ISdkJobCallback
    {
        private readonly IPopupManager _popup;
        private readonly IScannerManager _scannerManager;
        private readonly IConnectionManager _connectionManager;
        private readonly IDeviceManager _deviceManager;
        private IEventTranslator _eventTranslator;
        private IDeviceConnection _deviceConnection;
        /// <summary>
        /// True from BeginAsync until the next EndAsync; it controls teardown, OnEnd dispatch and
        /// popups.
        /// </summary>
        private bool _isActive;
        /// <summary>
        /// Set only when PauseScanning actually stopped discovery, so RestartScanning resumes only
        /// scanning that this job paused.
        /// </summary>
        private bool _restartScanning;

        protected abstract Task ExecuteJobAsync(TParameter parameter, TCallback callback = default);

        public SdkJobBase(ILocalization localization, IPopupManager popup)
        {
            _popup = popup;
            Localization = localization;
            _scannerManager = ConnectivityCoreSdk.ScannerManager;
            _connectionManager = ConnectivityCoreSdk.ConnectionManager;
            _deviceManager = ConnectivityCoreSdk.DeviceManager;
        }

        public async Task ExecuteAsync(object parameter, object callback = null)
        {
            // A callback of the wrong type becomes default, and a parameter that is not a
            // TParameter is passed on as null.
            TCallback callbackPar = callback is TCallback ? (TCallback)callback : default;
            await ExecuteAsync(parameter as TParameter, callbackPar);
        }

        public async Task ExecuteAsync(TParameter parameter, TCallback callback = default)
        {
            // Must be set before ExecuteJobAsync runs, because BeginAsync reads
            // Parameter.SensorInfo and the status, popup and auto-close checks read Parameter's
            // flags.
            Parameter = parameter;
            Callback = callback;
            await ExecuteJobAsync(parameter, callback);
        }

        public async Task CancelAsync()
        {
            // Always makes EndAsync tear down and call OnEnd even when the job is not active.
            // Callback is cleared afterwards, so later OnStepFail calls reach nobody.
            await EndAsync(false, null, false, DispatchEndEvent.Always);
            Callback = default;
        }

        /// <summary>
        /// Default dispatch: OnEnd runs only if the job was still active. The end is not awaited by
        /// the caller.
        /// </summary>
        public async void Dispose() => await EndAsync(false, null, false, DispatchEndEvent.Default);

        public virtual Device GetDevice(string deviceId) => _deviceManager.GetDevice(deviceId);

        protected async Task<bool> BeginAsync(string deviceId, bool? pairWithDevice = null)
        {
            // A call made while already active skips to the failure path below, and the EndAsync
            // reached from there ends the running job.
            if (!_isActive)
            {
                Device = null;
                _deviceConnection = null;
                _isActive = true;

                // An empty device id, Bluetooth not on, or an unknown device all fall through to
                // OnDeviceConnectionFailed. _isActive is already true at that point, so OnEnd is
                // dispatched.
                if (!string.IsNullOrEmpty(Parameter.SensorInfo.DeviceID))
                {
                    if (await BluetoothUtils.PrepareBluetoothAsync() == BluetoothUtils.BluetoothState.On)
                    {
                        Device = GetDevice(Parameter.SensorInfo.DeviceID);
                        if (Device != null)
                        {
                            // Not awaited, so stopping discovery may still be in progress while
                            // the connection opens.
                            PauseScanning();
                            // Keyed by sensor type. If no translator resolves, DispatchStatusEvent
                            // stays silent for this job.
                            _eventTranslator = DependencyManager.ResolveKeyedOrDefault<IEventTranslator>(Parameter.SensorInfo.SensorTypeKey);
                            // Registered before opening the connection, so events raised during
                            // connection setup already reach this job.
                            _connectionManager.AddConnectionListener(Device, this);

                            // A failed open returns false here without calling any failure
                            // handler.
                            return await OpenConnectionAsync(pairWithDevice);
                        }
                    }
                }
            }

            OnDeviceConnectionFailed(null);
            return false;
        }

        protected async Task EndAsync(bool isSuccessful = true, string message = null, bool forceKeepingConnection = false, DispatchEndEvent dispatchEndEvent = DispatchEndEvent.Default)
        {
            var deviceToBeDisconnected = Device;
            // Default with an active job gives true, Default with an inactive job gives false,
            // Never always gives false and Always always gives true.
            var dispatchEnd = dispatchEndEvent == DispatchEndEvent.Always || (_isActive && dispatchEndEvent != DispatchEndEvent.Never);

            // Teardown runs for an active job, or when Always is requested even if the job is
            // inactive.
            if (_isActive || dispatchEndEvent == DispatchEndEvent.Always)
            {
                _isActive = false;
                _eventTranslator = null;

                if (deviceToBeDisconnected != null)
                    _connectionManager.RemoveConnectionListener(deviceToBeDisconnected, this);
            }

            // A failed job always closes the connection unless it is forced to stay open. A
            // successful one closes only if AutoConnectionClose is set, which counts as true when
            // Parameter is null.
            if (deviceToBeDisconnected != null && (forceKeepingConnection == false))
            {
                var autoConnectionClose = (Parameter as SdkJobParameterBase)?.AutoConnectionClose ?? true;

                if (!isSuccessful || autoConnectionClose)
                    await CloseConnectionAsync();
            }

            // Receives the device captured before CloseConnectionAsync cleared Device.
            if (dispatchEnd)
                OnEnd(deviceToBeDisconnected, isSuccessful, message);

            RestartScanning();
        }

        protected virtual async Task<bool> OpenConnectionAsync(bool? pairWithDevice)
        {
            DispatchStatusEvent(CustomFlowEvents.ConnectingEvent);
            // A null connection counts as a failed open.
            _deviceConnection = await _connectionManager.GetConnectionAsync(Device, pairWithDevice);

            return _deviceConnection != null;
        }

        protected virtual async Task<bool> CloseConnectionAsync()
        {
            // Device and the connection are cleared before the close is awaited. When this is
            // reached through EndAsync, the translator is already null, so the EndEvent status is
            // not dispatched.
            var deviceToBeDisconnected = Device;
            Device = null;
            _deviceConnection = null;
            DispatchStatusEvent(CustomFlowEvents.EndEvent);

            return await _connectionManager.CloseConnectionAsync(deviceToBeDisconnected);
        }

        public virtual void OnDeviceConnected(Device device, IDeviceConnection connection) { }

        public virtual void OnDeviceDisconnected(Device device) => EndWithErrorMessage("Text_ConnectionSensorLost");

        public virtual void OnDeviceConnectionFailed(Device device) => EndWithErrorMessage("Text_ConnectionSensorFailed");

        public void OnEvent(FlowEventType eventType, object payload) => DispatchStatusEvent(eventType, payload);

        public void OnStepFail(string stepKey, Exception exception) => Callback?.OnStepFail(stepKey, exception);

        /// <summary>
        /// Connection exceptions count as a lost sensor, timeouts get their own message, and
        /// anything else is a communication error. Each of these ends the job through
        /// EndWithErrorMessage.
        /// </summary>
        public virtual void OnFail(Exception exception)
        {
            if (exception is DeviceConnectionException)
            {
                OnDeviceDisconnected(Device);
            }
            else if (exception is TimeoutException)
            {
                OnConnectionTimeout();
            }
            else
            {
                OnCommunicationError();
            }
        }

        protected virtual void OnConnectionTimeout() => EndWithErrorMessage("Text_ConnectionTimeout");

        protected virtual void OnCommunicationError() => EndWithErrorMessage("Text_CommunicatingError");

        protected virtual void OnStatusChanged(Device device, string status)
        {
        }

        protected virtual void OnEnd(Device device, bool isSuccessful, string message)
        {
        }

        protected async Task<TOutput> ExecuteCommandAsync<TDeviceType, TListener, TInput2, TOutput>(IDeviceCommand<TDeviceType, TListener, TInput2, TOutput> command, FlowEventType flowEvent = null, TListener listener = default(TListener), TInput2 parameter = default(TInput2), CancellationToken cancellation = default(CancellationToken))
            where TDeviceType : DeviceType
            where TListener : IDeviceCommandListener
        {
            // A null Device also fails this check and is reported as an unsupported command. The
            // method then returns default.
            if (!(Device?.DeviceType is TDeviceType))
            {
                OnCommandNotSupported();
                return default;
            }

            // A missing connection is treated as a lost device.
            if (_deviceConnection != null)
            {
                DispatchStatusEvent(flowEvent);
                var result = await _deviceConnection.ExecuteCommandAsync(command, parameter, listener, cancellation);
                return result;
            }

            OnDeviceDisconnected(Device);
            return default;
        }

        protected async Task ShowMessageAsync(string message) => await ShowMessageAsync(null, message);

        protected async Task ShowMessageAsync(string title, string message)
        {
            // Shows a popup only while the job is active and ShowPopups is true; a null Parameter
            // shows nothing.
            if (_isActive && ((Parameter as SdkJobParameterBase)?.ShowPopups ?? false))
            {
                await _popup.ShowMessageAsync(title, message, null, null, null, false, true);
            }
        }

        /// <summary>
        /// The popup is awaited before EndAsync because EndAsync clears _isActive, after which
        /// ShowMessageAsync would show nothing.
        /// </summary>
        protected async void EndWithErrorMessage(string errorMessageKey)
        {
            var errorMessage = Localization.GetString(errorMessageKey);
            await ShowMessageAsync(errorMessage);
            await EndAsync(false, errorMessage);
        }

        private void OnCommandNotSupported() => EndWithErrorMessage("Text_CommandNotSupported");

        private void DispatchStatusEvent(FlowEventType eventType, object payload = null)
        {
            // Needs a translator, a non-null event and DispatchStatusEvents set to true. If any of
            // these is missing, the event is dropped.
            if (_eventTranslator != null && eventType != null && (Parameter as SdkJobParameterBase)?.DispatchStatusEvents == true)
            {
                var message = _eventTranslator.Translate(eventType, payload);
                OnStatusChanged(Device, message);
            }
        }

        private async void RestartScanning()
        {
            if (_restartScanning)
            {
                _restartScanning = false;
                await _scannerManager.StartDiscoveryAsync(DeviceConstants.SupportedDeviceTypes);
            }
        }

        private async void PauseScanning()
        {
            // If any supported type is scanning, discovery is stopped for all of them.
            if (DeviceConstants.SupportedDeviceTypes.Any(_scannerManager.IsScanning))
            {
                _restartScanning = true;
                await _scannerManager.StopDiscoveryAsync(DeviceConstants.SupportedDeviceTypes);
            }
        }

        protected Device Device { get; private set; }
        protected TParameter Parameter { get; private set; }
        protected TCallback Callback { get; private set; }
        protected ILocalization Localization { get; }

        /// <summary>
        /// Default dispatches OnEnd only for an active job, Always dispatches it in every case, and
        /// Never suppresses it, though teardown still runs.
        /// </summary>
        protected enum DispatchEndEvent
        {
            Default,
            Always,
            Never
        }
    }
}
