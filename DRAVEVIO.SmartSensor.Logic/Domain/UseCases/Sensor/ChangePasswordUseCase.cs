/*
 * Changes a sensor asset's passkey as a sequential flow: check the network, ask the user for the
 * old and new passkey, authenticate with the old one, post the new one to the API, write it to the
 * sensor, and re-post the old one if that write fails. Each step advances the flow by calling
 * _flow.Next or _flow.Fail, mostly from the callbacks of the nested use cases that this class
 * implements. The steps share the entered passkeys and two flags: _canRetry decides whether the
 * failure dialog restarts the whole flow, and _writePasskeyFail decides whether the restore step
 * runs. The outcome reaches the caller only through ICallback.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.SDKUtils;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Common.Utils.Types;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Extensions;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Newtonsoft.Json;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    public class ChangePasswordUseCase : IUseCase<ChangePasswordUseCase.Parameter, ChangePasswordUseCase.ICallback>,
                                         WritePasswordUseCase.ICallback,
                                         PostPasswordUseCase.ICallback,
                                         AuthenticationUseCase.ICallback
    {
        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        public interface ICallback
        {
            void OnChangePasswordSuccess();
            void OnChangePasswordFail(string message);
        }

        private readonly IConnectivityManager _connectivity;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly AuthenticationUseCase _authenticationUseCase;
        private readonly WritePasswordUseCase _writePasswordUseCase;
        private readonly PostPasswordUseCase _postPasswordUseCase;

        private Parameter _parameters;
        private ICallback _callback;
        private Flow _flow;
        private PasswordInformation _passwordInfo;
        private string _oldPassword;
        private string _newPassword;
        /// <summary>
        /// Set to true at the start of every run and cleared only when the network is missing. When
        /// it is true, OK in the failure dialog re-runs ExecuteAsync from the first step.
        /// </summary>
        private bool _canRetry;
        /// <summary>
        /// Set only by the write callbacks. It gates RestorePasskey, so the old passkey is
        /// re-posted only when the new one was already posted but could not be written to the
        /// sensor.
        /// </summary>
        private bool _writePasskeyFail;

        public ChangePasswordUseCase(IConnectivityManager connectivity,
                                     IPopupManager popup,
                                     ILocalization localization,
                                     AuthenticationUseCase authenticationUseCase,
                                     WritePasswordUseCase writePasswordUseCase,
                                     PostPasswordUseCase postPasswordUseCase)
        {
            _connectivity = connectivity;
            _popup = popup;
            _localization = localization;
            _authenticationUseCase = authenticationUseCase;
            _writePasswordUseCase = writePasswordUseCase;
            _postPasswordUseCase = postPasswordUseCase;
        }

        /// <summary>
        /// Resets the per-run state so that a retry from OnFail starts clean. It returns a
        /// completed task as soon as the flow starts, so finishing this task does not mean the
        /// change is done.
        /// </summary>
        public Task ExecuteAsync(Parameter parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;
            _canRetry = true;
            _writePasskeyFail = false;

            // The asset is cast to AssetSensorResponse to read its SensorTypeKey. The resolved
            // utils supply the length limits used in ValidateUserInputs.
            var utils = DependencyManager.ResolveKeyed<ISensorUtils>(((AssetSensorResponse)_parameters.Asset).SensorTypeKey);
            _passwordInfo = utils.GetPasswordInformation();

            // The steps run in this order, each waiting for Next. RunEvenIfFlowFails lets the
            // restore step run after WritePasskey calls Fail, and ExecuteIf skips it when an
            // earlier step failed.
            _flow = Flow.CreateFlow(FlowTask.New(CheckNetworkConnection),
                                    FlowTask.New(AskUserForPasskey),
                                    FlowTask.New(CheckIfOldPasskeyIsCorrect),
                                    FlowTask.New(UploadPasskey),
                                    FlowTask.New(WritePasskey),
                                    // If WritePasskey fails try to restore old passkey:
                                    FlowTask.New(RestorePasskey).ExecuteIf(ShouldRestorePasskey).RunEvenIfFlowFails());

            _flow.Start(OnSuccess, OnFail);

            return Task.FromResult(true);
        }

        public void Stop()
        {
        }

        #region Flow

        private void CheckNetworkConnection()
        {
            if (_connectivity.IsNetworkAvailable())
            {
                _flow.Next();
            }
            else
            {
                _canRetry = false; // it does not work without network.
                _flow.Fail(_localization.GetString("Error_NetworkNotAvailable"));
            }
        }

        private async void AskUserForPasskey()
        {
            await _popup.ShowProgressAsync();

            // The first delegate validates the three inputs from the dialog. The second receives
            // the dialog result and the chosen passkeys.
            await _popup.ShowChangePasswordPopupAsync(
                (oldPass, newPass, confirmPass) =>
                {
                    return ValidateUserInputs(oldPass, newPass, confirmPass);
                },
                _passwordInfo,
                (dialogResult, oldPassword, newPassword) =>
                {
                    if (dialogResult == DialogResult.Ok)
                    {
                        _oldPassword = oldPassword;
                        _newPassword = newPassword;
                        _flow.Next();
                    }
                    else
                    {
                        // On cancel the flow is neither advanced nor failed. OnFail and its retry
                        // dialog are therefore skipped, and the caller gets a failure with a null
                        // message.
                        _popup.HideProgressAsync();
                        _callback?.OnChangePasswordFail(null);
                    }
                });
        }

        private async void CheckIfOldPasskeyIsCorrect()
        {
            await _popup.ShowProgressAsync();
            // With ShowEnterPasskeyIfFails and ShowPopups off, a wrong old passkey only comes back
            // through OnAuthenticationFail below.
            await _authenticationUseCase.ExecuteAsync(new AuthenticationUseCase.Parameter
            {
                Asset = _parameters.Asset,
                Passkey = _oldPassword,
                ShowEnterPasskeyIfFails = false,
                AutoConnectionClose = false, // It will be closed by WritePasswordUseCase
                ShowPopups=false
            }, this);
        }

        void AuthenticationUseCase.ICallback.OnAuthenticationSuccess()
        {
            _flow.Next();
        }

        void AuthenticationUseCase.ICallback.OnAuthenticationFail(bool wrongPasskey, string message)
        {
            // A wrong passkey is reported with a localized message. Any other failure passes the
            // authentication use case's own message through.
            var error = wrongPasskey ? _localization.GetString("Error_ChangePasswordAuthFail") : message;
            _flow.Fail(error);
        }

        void AuthenticationUseCase.ICallback.OnAidGenerated(string aid)
        {
        }

        /// <summary>
        /// The new passkey is posted before it is written to the sensor. If this post fails, the
        /// flow fails while _writePasskeyFail is still false, so no restore runs.
        /// </summary>
        private async void UploadPasskey()
        {
            await _popup.ShowProgressAsync();
            await _postPasswordUseCase.ExecuteAsync(new PostPasswordUseCase.Parameter
            {
                Asset = _parameters.Asset,
                Passkey = _newPassword
            }, this);
        }

        void PostPasswordUseCase.ICallback.OnPostPasswordSuccess()
        {
            _flow.Next();
        }

        void PostPasswordUseCase.ICallback.OnPostPasswordFail(string error)
        {
            _flow.Fail(error);
        }

        private async void WritePasskey()
        {
            await _popup.ShowProgressAsync();
            await _writePasswordUseCase.ExecuteAsync(new WritePasswordUseCase.Parameter
            {
                Asset = _parameters.Asset,
                OldPassword = _oldPassword,
                NewPassword = _newPassword,
                AutoConnectionClose = true
            }, this);
        }

        void WritePasswordUseCase.ICallback.OnWritePasswordSuccess()
        {
            _writePasskeyFail = false;
            _flow.Next();
        }

        /// <summary>
        /// The flag must be set before Fail, because Fail leads to the RestorePasskey step, whose
        /// ExecuteIf condition reads it.
        /// </summary>
        void WritePasswordUseCase.ICallback.OnWritePasswordFail(string message)
        {
            _writePasskeyFail = true;
            _flow.Fail(message);
        }

        private async void RestorePasskey()
        {
            // Note: We must ignore errors, RestorePasskey flow task is executed
            // after error has been returned in WritePasskey task.
            await _popup.ShowProgressAsync();
            // No callback is passed, so the restore's result is not reported. RetryOnSyncIfFails
            // makes PostPasswordUseCase call the restore endpoint instead of the normal post.
            await _postPasswordUseCase.ExecuteAsync(new PostPasswordUseCase.Parameter
            {
                Asset = _parameters.Asset,
                Passkey = _oldPassword,
                RetryOnSyncIfFails = true
            });
            _flow.Next();
        }

        private bool ShouldRestorePasskey()
        {
            return _writePasskeyFail;
        }

        /// <summary>
        /// Runs once every step has called Next. The progress indicator is hidden before the
        /// success message is shown.
        /// </summary>
        private async void OnSuccess()
        {
            await _popup.HideProgressAsync();
            await _popup.ShowMessageAndAutoHideAsync(message: _localization.GetString("Text_ChangePasswordSuccess"));
            _callback?.OnChangePasswordSuccess();
        }

        /// <summary>
        /// errorMessage is whatever a step passed to Fail. A null or empty message falls back to
        /// the generic failure text. In the dialog, OK re-runs the flow only while _canRetry is
        /// set; otherwise the caller is told of the failure.
        /// </summary>
        private async void OnFail(object errorMessage)
        {
            string error = errorMessage as string;

            await _popup.HideProgressAsync();
            await _popup.ShowMessageAsync(
                message: string.IsNullOrEmpty(error)
                ? _localization.GetString("Text_ChangePasswordFail")
                : error,
                dialogClosedCallback: async dialogResult =>
                {
                    if (dialogResult == DialogResult.Ok && _canRetry)
                        await ExecuteAsync(_parameters, _callback);
                    else
                        _callback?.OnChangePasswordFail(error);
                },
                isError: false);
        }

        /// <summary>
        /// Checks run in order, and the first failure shows its message and returns false. With min
        /// 4 and max 4 the exact-length key is used; with min 4 and max 8 the minimum-length key is
        /// used. In both cases the minimum is formatted into the text.
        /// </summary>
        private bool ValidateUserInputs(string oldPassword, string newPassword, string confirmPassword)
        {
            int minPasswordLength = _passwordInfo.MinPasswordLength;
            int maxPasswordLength = _passwordInfo.MaxPasswordLength;
            if (oldPassword?.Length < minPasswordLength)
            {
                var errorMsgKey = minPasswordLength == maxPasswordLength ? "Error_OldPassKeyLength" : "Error_OldPassKeyMinLength";
                _popup.ShowMessageAsync(string.Format(_localization.GetString(errorMsgKey), minPasswordLength));
                return false;
            }
            // The mismatch check comes before the new-length check. For example, new "ab" with
            // confirm "abc" reports a mismatch, not a length error.
            if (confirmPassword != newPassword)
            {
                _popup.ShowMessageAsync(_localization.GetString("Error_PasskeyMismatch"));
                return false;
            }
            // A null new or confirm passkey counts as length 0, so it fails this check.
            if ((newPassword?.Length ?? 0) < minPasswordLength || (confirmPassword?.Length ?? 0) < minPasswordLength)
            {
                var errorMsgKey = minPasswordLength == maxPasswordLength ? "Error_NewPassKeyLength" : "Error_NewPassKeyMinLength";
                _popup.ShowMessageAsync(string.Format(_localization.GetString(errorMsgKey), minPasswordLength));
                return false;
            }
            if (newPassword == oldPassword)
            {
                _popup.ShowMessageAsync(_localization.GetString("Error_SamePasskey"));
                return false;
            }
            return true;
        }

        #endregion Flow
    }
}
