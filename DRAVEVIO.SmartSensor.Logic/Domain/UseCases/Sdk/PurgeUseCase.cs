/*
 * Runs a sensor purge as a chain of steps: ask the user to confirm, start the SDK job, then show a
 * progress popup with a Stop button. A step does not advance by returning; it advances when a
 * dialog result or a job callback calls _flow.Next. That means the job's status and end callbacks
 * drive the sequence. The caller's ShowPopups choice is copied into _showPopups before the job
 * starts, because StartPurge then clears Parameters.ShowPopups. The copy decides whether the
 * closing success, stopped or error message appears.
 */
using System;
using static System.Environment;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Purge;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class PurgeUseCase : SdkBaseUseCase<ISdkJob, PurgeUseCase.Parameter, ICallback>,
        ICallback
    {
        public class Parameter : Sensors.Contracts.Jobs.Purge.Parameter
        {
        }

        private Flow _flow;
        private IDialogPopup _purgePopup;
        private string _statusText;
        private bool _isStopped;
        private bool _showPopups = true;

        /// <summary>
        /// Returns at once, and the purge continues through the flow's callbacks after this task
        /// completes. The fields are reset so that a second run on the same instance starts without
        /// the previous popup, status or stopped flag.
        /// </summary>
        protected override Task ExecuteUseCaseAsync()
        {
            _flow = Flow.CreateFlow(FlowTask.New(ShowConfirmationPopup), FlowTask.New(StartPurge),
                FlowTask.New(ShowProgressPopup).ExecuteIf(() => !_isStopped));

            _purgePopup = null;
            _statusText = null;
            _isStopped = false;
            // Must be read here, before StartPurge sets Parameters.ShowPopups to false.
            _showPopups = Parameters.ShowPopups;

            _flow.Start(OnFlowSuccess, OnFlowFail);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Sends base-class failures, such as a sensor type with no purge job, to the same closing
        /// message as a flow failure.
        /// </summary>
        protected override void OnFail(string error)
        {
            OnFlowFail(error);
        }

        private async void ShowConfirmationPopup()
        {
            await Popup.ShowMessageAsync(Localization.GetString("Text_Purge"),
                Localization.GetString("Purge_Confirmation"), Localization.GetString("Text_Cancel"),
                Localization.GetString("Text_Proceed"), result =>
                {
                    // Only Proceed advances. Any other result calls neither Next nor Fail, so no
                    // closing message follows.
                    if (result == DialogResult.Ok)
                        _flow.Next();
                }, false, true);
        }

        private async void StartPurge()
        {
            await Popup.ShowProgressAsync(Localization.GetString("SmartSensorEvent_Connecting"));
            // Turned off for the SDK job, while the caller's choice stays in _showPopups.
            Parameters.ShowPopups = false;
            await ExecuteSdkJobAsync();
        }

        void ICallback.OnStatusChanged(string status)
        {
            SetStatusText(status);

            // first status change signals start of the procedure. show the status popup!
            if (_purgePopup == null)
                _flow.Next();
        }

        void ICallback.OnJobEnd(bool isSuccessful, bool isStopped, string message)
        {
            // Stored before advancing, because the progress-popup step's condition and
            // OnFlowSuccess both read it.
            _isStopped = isStopped;

            if (isSuccessful)
                _flow.Next();
            else
                _flow.Fail(message);
        }

        private async void ShowProgressPopup()
        {
            // Starts with the last status stored by SetStatusText. Later statuses update this
            // popup in place.
            _purgePopup = (IDialogPopup)await Popup.ShowMessageAsync(Localization.GetString("Text_Purge"),
                BuildPurgePopupMessage(_statusText), null, Localization.GetString("Text_Stop"),
                async result =>
                {
                    // The single Stop button reports Ok. It shows a progress indicator and asks
                    // the SDK job to stop the purge.
                    if (result == DialogResult.Ok)
                    {
                        await Popup.ShowProgressAsync(null);
                        SdkJob.StopPurge();
                    }
                }, false, true);
        }

        private void SetStatusText(string status)
        {
            _statusText = status;
            // Until the progress popup exists, only _statusText is updated, and ShowProgressPopup
            // picks that text up.
            _purgePopup?.SetMessageText(BuildPurgePopupMessage(status));
        }

        private async void OnFlowSuccess()
        {
            if (_showPopups)
            {
                var message = _isStopped
                    ? Localization.GetString("Purge_Stopped")
                    : Localization.GetString("Purge_Success");
                await Popup.ShowMessageAsync(message);
            }
        }

        private async void OnFlowFail(object error)
        {
            if (_showPopups)
            {
                // A null error falls back to the generic common-error text.
                var message = error?.ToString() ?? Localization.GetString("Error_Common");
                await Popup.ShowMessageAsync(message);
            }
        }

        private string BuildPurgePopupMessage(string status)
        {
            var abortMessage = Localization.GetString("Purge_AbortMessage");

            // For status "Purging" the result is "Purging", then one blank line, then the abort
            // hint.
            return status + NewLine + NewLine + abortMessage;
        }
    }
}
