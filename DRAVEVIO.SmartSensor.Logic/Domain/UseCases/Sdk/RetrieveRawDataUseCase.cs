/*
 * Retrieves raw data from a sensor and uploads it in four steps: a confirmation popup, the SDK job
 * shown in a raw-data progress popup, a post of the raw data value, and a post of the raw data
 * status. The value is posted only when one was collected. Each step ends with _flow.Next or
 * _flow.Fail, called from a dialog result or from the callbacks of the SDK job, PostRawDataUseCase
 * and AddFeatureUseCase, all of which this class implements. The job's result is kept in
 * _rawDataResult and its success flag in _isSuccessful. The status post completes the flow only
 * when the job itself succeeded.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Resources;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData;
using DRAVEVIO.SmartSensor.Common.Network.Error;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class RetrieveRawDataUseCase : SdkBaseUseCase<ISdkJob, RetrieveRawDataUseCase.Parameter, RetrieveRawDataUseCase.ICallback>,
        ICallback, PostRawDataUseCase.ICallback, AddFeatureUseCase.ICallback
    {
        private readonly PostRawDataUseCase _postRawDataUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;

        public class Parameter : Sensors.Contracts.Jobs.RetrieveRawData.Parameter
        {
        }

        public enum Result
        {
            Success, Fail, NotCompleted
        }

        public interface ICallback
        {
            void OnRetrieveRawDataEnd(RetrieveRawDataUseCase.Result result);
        }

        private IRawDataPopup _rawDataPopup;
        private bool _isSuccessful;
        private Flow _flow;
        private Sensors.Contracts.Jobs.RetrieveRawData.Result _rawDataResult;

        public RetrieveRawDataUseCase(PostRawDataUseCase postRawDataUseCase, AddFeatureUseCase addFeatureUseCase)
        {
            _postRawDataUseCase = postRawDataUseCase;
            _addFeatureUseCase = addFeatureUseCase;
        }

        /// <summary>
        /// Returns at once, and the steps continue through callbacks after this task completes.
        /// </summary>
        protected override Task ExecuteUseCaseAsync()
        {
            _isSuccessful = false;

            _flow = Flow.CreateFlow(FlowTask.New(ShowRawDataPreInfoPopup), FlowTask.New(RetrieveRawData),
                FlowTask.New(PostRawDataValue).ExecuteIf(IsRawDataCollected), FlowTask.New(PostRawDataStatus));

            _flow.Start(OnSuccess, OnFail);

            return Task.FromResult(false);
        }

        private async void ShowRawDataPreInfoPopup()
        {
            await Popup.ShowMessageAsync(Localization.GetString("Title_RetrieveRawData"),
                Localization.GetString("Confirmation_RetrieveRawData"),
                Localization.GetString("Text_Cancel"), null, result =>
                {
                    // Ok continues. Any other result fails the flow with no message, which ends as
                    // NotCompleted because no job result exists yet.
                    if (result == DialogResult.Ok)
                    {
                        _flow.Next();
                    }
                    else
                    {
                        _flow.Fail(null);
                    }
                }, false, true);
        }

        private async void RetrieveRawData()
        {
            // The popup's callback acts only on Cancel. Clearing _rawDataPopup makes a later
            // OnJobEnd return early, and Stop clears the caller's callback and disposes the job.
            _rawDataPopup = await Popup.ShowRetrieveRawDataPopupAsync(dialogResult =>
            {
                if (dialogResult == DialogResult.Cancel)
                {
                    _rawDataPopup = null;
                    _flow.Fail(null);
                    Stop();
                }
            });

            await ExecuteSdkJobAsync();
        }

        void Sensors.Contracts.Jobs.RetrieveRawData.ICallback.OnJobEnd(bool isSuccessful, string message, Sensors.Contracts.Jobs.RetrieveRawData.Result result)
        {
            // A null popup means the user cancelled, so a job end that arrives later is ignored.
            if (_rawDataPopup == null)
                return;

            _isSuccessful = isSuccessful;
            _rawDataResult = result;

            _rawDataPopup.CloseRawDataPopup();
            // A missing result fails the flow. A result that exists advances even when the job
            // reported failure, so its status can still be posted.
            if (_rawDataResult != null)
            {
                _flow.Next();
            }
            else
            {
                _flow.Fail(null);
            }
        }

        void Sensors.Contracts.Jobs.RetrieveRawData.ICallback.OnReadRawDataProgress(int percentage)
        {
            _rawDataPopup?.SetPercentage(percentage);
        }

        void Sensors.Contracts.Jobs.RetrieveRawData.ICallback.OnStatusChanged(string status)
        {
            _rawDataPopup?.SetRawDataStatus(status);
        }

        /// <summary>
        /// Base-class failures go through the flow when one exists; otherwise they go straight to
        /// the private fail handler. The named argument selects the OnFail(object) overload rather
        /// than calling this method again.
        /// </summary>
        protected override void OnFail(string error)
        {
            if (_flow != null)
                _flow.Fail(null);
            else
                OnFail(obj: null);
        }

        /// <summary>
        /// Guarded in the flow by IsRawDataCollected, so RawDataValue is set when this runs.
        /// </summary>
        private async void PostRawDataValue()
        {
            await Popup.ShowProgressAsync(null);
            await _postRawDataUseCase.ExecuteAsync(new PostRawDataUseCase.Parameter
            {
                Asset = Parameters.Asset,
                RawDataRequest = _rawDataResult.RawDataValue
            }, this);
        }

        private bool IsRawDataCollected()
        {
            return _rawDataResult?.RawDataValue != null;
        }

        void PostRawDataUseCase.ICallback.OnPostRawDataSuccess()
        {
            _flow.Next();
        }

        void PostRawDataUseCase.ICallback.OnPostRawDataFail(string message)
        {
            _flow.Fail(message);
        }

        /// <summary>
        /// Runs whether or not a raw value was posted. It is reached only after OnJobEnd has stored
        /// a non-null result.
        /// </summary>
        private async void PostRawDataStatus()
        {
            await _addFeatureUseCase.ExecuteAsync(
                new AddFeatureUseCase.Parameters
                {
                    Asset = Parameters.Asset,
                    FeatureRequest = _rawDataResult.RawDataStatus
                }, this);
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<Common.DataModels.Requests.SensorFeatureValueRequest> features)
        {
            // The status upload can succeed even though the job reported failure. In that case the
            // flow still fails with no message, and the caller gets Fail because a result exists.
            if (_isSuccessful)
                _flow.Next();
            else
                _flow.Fail(null);
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            // The API error's message is passed on so that the fail handler can show it in a
            // popup.
            _flow.Fail(error.Message);
        }

        private async void OnSuccess()
        {
            await Popup.HideProgressAsync();
            await Popup.ShowMessageAsync(Localization.GetString("Text_RawDataRetrieved"));
            Callback?.OnRetrieveRawDataEnd(Result.Success);
        }

        private async void OnFail(object obj)
        {
            // Captured before the first await, because Stop can clear Callback while this method
            // waits.
            var callback = Callback;
            await Popup.HideProgressAsync();

            // A null or empty message, as after a user cancel, closes the progress popup without
            // showing a message.
            if (obj is string message && !string.IsNullOrEmpty(message))
                await Popup.ShowMessageAsync(message);

            // Example: cancelling at the confirmation leaves _rawDataResult null and gives
            // NotCompleted, while a failed status upload gives Fail.
            callback?.OnRetrieveRawDataEnd(_rawDataResult == null ? Result.NotCompleted : Result.Fail);
        }
    }
}
