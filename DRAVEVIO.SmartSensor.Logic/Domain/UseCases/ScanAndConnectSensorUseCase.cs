/*
 * Finds one sensor by its device ID and then authenticates with it, as a two-step Flow: scan, then
 * connect. Each step starts a timer. Scan callbacks, authentication callbacks and timer expiry
 * advance, retry or fail the flow, and the flow's end becomes OnConnectSuccess or OnConnectFail
 * for the caller. The fields _timer, _timeOut and _isDeviceFound are shared by these callbacks and
 * the timer. Stop cancels the timer and stops both inner use cases.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ScanAndConnectSensorUseCase : IUseCase<ScanAndConnectSensorUseCase.Parameter, ScanAndConnectSensorUseCase.ICallback>, ScanSensorsUseCase.ICallback, DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk.AuthenticationUseCase.ICallback
    {
        #region Members

        private readonly ScanSensorsUseCase _scanSensorsUseCase;
        private readonly DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk.AuthenticationUseCase _authenticationUseCase;

        private Flow _flow;
        private Parameter _parameters;
        private ICallback _callback;
        private bool _timeOut;
        private Utils.Timer _timer;
        /// <summary>
        /// Ensures only the first qualifying scan event advances the flow.
        /// </summary>
        private bool _isDeviceFound;

        #endregion

        #region Constructors

        public ScanAndConnectSensorUseCase(ScanSensorsUseCase scanSensorsUseCase, DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk.AuthenticationUseCase authenticationUseCase)
        {
	        _scanSensorsUseCase = scanSensorsUseCase;
            _authenticationUseCase = authenticationUseCase;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The returned task is already complete, so the outcome arrives only through the callback.
        /// Calling this again replaces the parameters, the callback and the flow.
        /// </summary>
        public Task ExecuteAsync(Parameter parameters, ICallback callback = null)
		{
            _parameters = parameters;
            _callback = callback;
            _flow = Flow.CreateFlow(
                        FlowTask.New(ScanSensor),
                        FlowTask.New(ConnectToSensor));
            _flow.Start(OnSuccess, OnFail);

            return Task.FromResult(true);
        }

        public void Stop()
        {
            StopTimer();
            _authenticationUseCase.Stop();
            _scanSensorsUseCase.Stop();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The nearby-device cache is turned off, so only devices reported by the fresh discovery
		/// and matching the one requested ID can advance the flow.
		/// </summary>
		private async void ScanSensor()
		{
            _isDeviceFound = false;

            // The default scan timeout is 60 seconds. On expiry OnScanTimeout stops the scan and
            // fails the flow.
            StartTimer(_parameters.ScanTimeout, OnScanTimeout);

			await _scanSensorsUseCase.ExecuteAsync(new ScanSensorsUseCase.Parameters
            {
                RequestedSensorIds = new string[] { _parameters.SensorInfo.DeviceID },
                ShowMessages = _parameters.ShowPopups,
                UseNearbyCache = false

            }, this);

		}

        void ScanSensorsUseCase.ICallback.OnScanSensorStatusChanged(Device sensorDevice, SensorStautusChangeType changeType)
        {
            // Exit events never count as discovery. Events arriving after the first match, or
            // after the timeout fired, are ignored.
            if (!_isDeviceFound && !_timeOut && changeType != SensorStautusChangeType.Exits)
            {
                // Device has been discovered
                _isDeviceFound = true;

				// The scan timer must be cleared before Next, because StartTimer in the connect
				// step does nothing while a timer exists.
				StopTimer();
                _scanSensorsUseCase.Stop();
                _flow.Next();
            }
		}

        void ScanSensorsUseCase.ICallback.OnScanError(ScanError error)
        {
            StopTimer();
            _flow.Fail();
		}

		/// <summary>
		/// Runs from the timer callback after _timeOut has been set and the timer cleared.
		/// </summary>
		private void OnScanTimeout()
		{
            _scanSensorsUseCase.Stop();
			_flow.Fail();
		}

        private async void ConnectToSensor()
        {
            // No timeout action is given, so expiry only sets _timeOut, and the flow fails on the
            // next authentication failure. If this step runs again while the timer is still
            // running, the existing timer is kept and the 20-second default deadline is not
            // extended.
            StartTimer(_parameters.ConnectTimeout);

            await _authenticationUseCase.ExecuteAsync(new Sdk.AuthenticationUseCase.Parameter
            {
                Asset = _parameters.Asset,
                WithoutAsset = _parameters.WithoutAsset,
                ShowEnterPasskeyIfFails = true,
                ShowPopups = _parameters.ShowPopups,
                AutoConnectionClose = _parameters.AutoConnectionClose

            }, this);
        }

        void Sdk.AuthenticationUseCase.ICallback.OnAuthenticationSuccess()
        {
            StopTimer();
            _flow.Next();
        }

        void Sdk.AuthenticationUseCase.ICallback.OnAuthenticationFail(bool wrongPasskey, string message)
        {
            // Retries only while time remains and the passkey was not wrong. A wrong passkey, or
            // any failure after the timeout, fails the flow at once.
            if (!_timeOut && !wrongPasskey)
            {
                _flow.Retry();
            }
            else
            {
                StopTimer();
                _flow.Fail();
            }
        }

        void Sdk.AuthenticationUseCase.ICallback.OnAidGenerated(string aid)
        {

        }

        /// <summary>
        /// Does nothing while a timer is active, and resets _timeOut only when a new timer starts.
        /// </summary>
        private void StartTimer(TimeSpan timeoutInterval, Action timeoutAction = null)
        {
            if (_timer == null)
            {
                _timeOut = false;
                _timer = TimerUtils.StartTimer(timeoutInterval, () =>
                {
                    _timeOut = true;
                    StopTimer();
                    timeoutAction?.Invoke();
                    return false;
                });
            }
        }

        /// <summary>
        /// Can be called when no timer exists. Clearing the field lets the next StartTimer create a
        /// new timer.
        /// </summary>
        private void StopTimer()
        {
            _timer?.Cancel();
            _timer = null;
        }

        private void OnSuccess()
        {
	        _callback?.OnConnectSuccess();
        }

        private void OnFail(object obj)
        {
	        _callback?.OnConnectFail();
        }

        #endregion

        #region Classes

        public class Parameter : Sensors.Contracts.Jobs.Authenticate.Parameter
        {
            public TimeSpan ScanTimeout { get; set; } = TimeSpan.FromSeconds(60);

            public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);

            public Parameter() {}
        }
        
		public interface ICallback
		{
			void OnConnectSuccess();
            void OnConnectFail();
		}
        
		#endregion
    }
}
