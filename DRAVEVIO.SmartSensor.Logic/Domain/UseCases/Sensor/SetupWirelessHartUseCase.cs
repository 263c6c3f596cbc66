/*
 * Reads a sensor's WirelessHart settings, lets the user edit them in a popup, and writes them back
 * only when something changed. ExecuteAsync builds a three-step Flow (read, show popup, write if
 * modified), starts it and returns at once. Each step is async void and moves the flow on by
 * calling _flow.Next or _flow.Fail, either from a sub-use-case callback or from the popup's close
 * handler. _whSensorFeatures holds the read result; the popup step updates it, and the write step
 * sends it. On success the popup is closed, a message is shown and the caller's callback is
 * invoked; on failure or cancel only the sub use cases are stopped.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    public class SetupWirelessHartUseCase : IUseCase<SetupWirelessHartUseCase.Parameter, SetupWirelessHartUseCase.ICallback>, ReadWirelessHartSettingsUseCase.ICallback, WriteWirelessHartSettingsUseCase.ICallback
    {
        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        public interface ICallback
        {
            void OnSetupWirelessHartSuccess();
        }

        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly ReadWirelessHartSettingsUseCase _readWirelessHartSettingsUseCase;
        private readonly WriteWirelessHartSettingsUseCase _writeWirelessHartSettingsUseCase;

        private Parameter _parameters;
        private ICallback _callback;

        /// <summary>
        /// Rebuilt on every ExecuteAsync; the callbacks always advance or fail the flow of the
        /// latest run.
        /// </summary>
        private Flow _flow;
        private Common.DataModels.Models.WirelessHartSensorFeatures _whSensorFeatures;
        /// <summary>
        /// Kept so OnSuccess can close the popup after the write completes.
        /// </summary>
        private Contracts.Views.IPopup _whPopup;

        public SetupWirelessHartUseCase(IPopupManager popup,
                                        ILocalization localization,
                                        ReadWirelessHartSettingsUseCase readWirelessHartSettingsUseCase,
                                        WriteWirelessHartSettingsUseCase writeWirelessHartSettingsUseCase)
        {
            _popup = popup;
            _localization = localization;
            _readWirelessHartSettingsUseCase = readWirelessHartSettingsUseCase;
            _writeWirelessHartSettingsUseCase = writeWirelessHartSettingsUseCase;
        }

        public Task ExecuteAsync(Parameter parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;

            // The order matters: the popup step needs _whSensorFeatures from the read, and
            // ExecuteIf ties the write to the modified flag on those same features.
            _flow = Flow.CreateFlow(FlowTask.New(ReadWirelessHartSettings),
                                    FlowTask.New(ShowWirelessHartPopup),
                                    FlowTask.New(WriteWirelessHartSettings).ExecuteIf(IsWriteWirelessHartRequired));

            _flow.Start(OnSuccess, OnFail);

            // The task completes as soon as the flow starts; the result reaches the caller through
            // ICallback, not by awaiting.
            return Task.FromResult(true);
        }

        public void Stop()
        {
            _readWirelessHartSettingsUseCase.Stop();
            _writeWirelessHartSettingsUseCase.Stop();
        }

        private async void ReadWirelessHartSettings()
        {
            await _popup.ShowProgressAsync();

            // Cleared so a failed read cannot leave the previous run's features behind.
            _whSensorFeatures = null;
            var readWirelessHartParam = new ReadWirelessHartSettingsUseCase.Parameter
            {
                Asset = _parameters.Asset,
                AutoConnectionClose = false
            };
            await _readWirelessHartSettingsUseCase.ExecuteAsync(readWirelessHartParam, this);

            await _popup.HideProgressAsync();
        }

        void ReadWirelessHartSettingsUseCase.ICallback.OnReadWHSettingsFail()
        {
            _flow.Fail(null);
        }

        void ReadWirelessHartSettingsUseCase.ICallback.OnReadWHSettingsSuccess(WirelessHartSensorFeatures whSensorFeatures)
        {
            _whSensorFeatures = whSensorFeatures;
            _flow.Next();
        }

        private async void ShowWirelessHartPopup()
        {
            // Cleared before editing, so the write step runs only if the flag is set again by the
            // time IsWriteWirelessHartRequired reads it.
            _whSensorFeatures.IsModifiedFlag = false;

            WirelessHartSettings whSettings = new WirelessHartSettings(_whSensorFeatures);
            _whPopup = await _popup.ShowWirelessHartPopupAsync(whSettings, dialogResult => OnWirelessHartPopupClosed(dialogResult, whSettings));
        }

        /// <summary>
        /// Invalid input shows the error and does not advance the flow, which stays waiting at this
        /// step. Any non-Ok result fails the flow.
        /// </summary>
        private async void OnWirelessHartPopupClosed(DialogResult dialogResult, WirelessHartSettings whSettings)
        {
            if (dialogResult == DialogResult.Ok)
            {
                if (IsWirelessHartSettingsValid(whSettings, out string errorMessage))
                {
                    UpdateSensorFeatures(whSettings);
                    _flow.Next();
                }
                else if (errorMessage != null)
                {
                    await _popup.ShowMessageAsync(errorMessage);
                }
            }
            else
            {
                _flow.Fail(null);
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure. Network must pass TryParseUShort, and
        /// its message quotes the range 0 to 65535. JoinKey may be empty, but otherwise must be
        /// exactly 32 characters. TagName is required.
        /// </summary>
        private bool IsWirelessHartSettingsValid(WirelessHartSettings whSettings, out string errorMessage)
        {
            if (!ParseUtils.TryParseUShort(whSettings.Network, out ushort tmp))   
            {
                string format = _localization.GetString("WirelessHart_NetworkError");
                ushort min = 0;
                ushort max = ushort.MaxValue;
                errorMessage = string.Format(format, min, max);
                return false;
            }

            if (!string.IsNullOrEmpty(whSettings.JoinKey) && whSettings.JoinKey.Length != 32)
            {
                string format = _localization.GetString("WirelessHart_JoinKeyError");
                int length = 32;
                errorMessage = string.Format(format, length);
                return false;
            }

            if (string.IsNullOrEmpty(whSettings.TagName))
            {
                errorMessage = _localization.GetString("WirelessHart_TagNameError");
                return false;
            }

            errorMessage = null;
            return true;
        }

        private void UpdateSensorFeatures(WirelessHartSettings whSettings)
        {
            // Stored as a double even though it was validated as a ushort.
            _whSensorFeatures.WHNetworkID = ParseUtils.ParseDouble(whSettings.Network);
            // An empty join key keeps the key that was read from the sensor.
            if (!string.IsNullOrEmpty(whSettings.JoinKey)) _whSensorFeatures.WHNetworkJoinKey = whSettings.JoinKey;
            _whSensorFeatures.WHNetworkTagName = whSettings.TagName;
        }

        private async void WriteWirelessHartSettings()
        {
            await _popup.ShowProgressAsync();
            var writeWirelessHartSettingsParam = new WriteWirelessHartSettingsUseCase.Parameter()
            {
                Asset = _parameters.Asset,
                WHSensorFeatures = _whSensorFeatures
            };
            await _writeWirelessHartSettingsUseCase.ExecuteAsync(writeWirelessHartSettingsParam, this);
            await _popup.HideProgressAsync();
        }

        private bool IsWriteWirelessHartRequired()
        {
            return _whSensorFeatures.IsModifiedFlag;
        }

        void WriteWirelessHartSettingsUseCase.ICallback.OnWriteWHSettingsFail()
        {
            _flow.Fail(null);
        }

        void WriteWirelessHartSettingsUseCase.ICallback.OnWriteWHSettingsSuccess()
        {
            _flow.Next();
        }

        /// <summary>
        /// Also reached when the write step was skipped because nothing changed, so an unchanged Ok
        /// still reports success.
        /// </summary>
        private async void OnSuccess()
        {
            Stop();
            await _popup.HidePopupAsync(_whPopup);
            await _popup.ShowMessageAndAutoHideAsync(null, _localization.GetString("SetupWirelessHart_Success"));

            _callback?.OnSetupWirelessHartSuccess();
        }

        /// <summary>
        /// Cancel and failure only stop the sub use cases; no message is shown and the caller's
        /// callback is not invoked.
        /// </summary>
        private void OnFail(object obj)
        {
            Stop();
        }
    }
}
