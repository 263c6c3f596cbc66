/*
 * Calibrates a sensor's measured current in a chain of Flow steps: resolve a nameplate builder for
 * the sensor type, confirm with the user, read the calibrated data, let the user review it, and
 * write it with the SDK job. When an asset is given, it then saves the data as a sensor feature
 * and as the asset's calibrated speed. Each step moves the flow on or fails it from a dialog
 * result or a callback. _calibratedData carries the values from the read step on to the write and
 * save steps. Progress and the final outcome also update the asset's communicating flag and
 * measurement status.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Utils;
using ReadCalibratedData = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadCalibratedData;
using WriteCalibratedData = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCalibratedData;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class WriteSensorCalibratedDataUseCase :
        SdkBaseUseCase<WriteCalibratedData.ISdkJob, WriteSensorCalibratedDataUseCase.Parameter, WriteSensorCalibratedDataUseCase.ICallback>,
        ReadSensorCalibratedDataUseCase.ICallback,
        WriteCalibratedData.ICallback
    {
        public new class Parameter: WriteCalibratedData.Parameter
        {
        }
        
        public interface ICallback
        {
            void OnWriteCalibratedDataSuccess();
            void OnWriteCalibratedDataFail();
            void OnCommandProgress(string status);
        }

        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly EditAssetUseCase _editAssetUseCase;
        private readonly ReadSensorCalibratedDataUseCase _readSensorCalibratedDataUseCase;
        private readonly FeatureFactorySmartSensor _featureFactory;

        /// <summary>
        /// Resolved in the first step; the last step also uses it to build the calibrated speed
        /// item for the server.
        /// </summary>
        private INameplateModelBuilder _nameplateBuilder;
        
        /// <summary>
        /// Filled by the read callback, then replaced by the data the write job returns in OnEnd.
        /// </summary>
        private SensorCalibratedData _calibratedData;
        
        /// <summary>
        /// Created on each run and shared by the dialogs and callbacks, which advance it with Next
        /// or end it with Fail.
        /// </summary>
        private Flow _flow;
        
        public WriteSensorCalibratedDataUseCase(AddFeatureUseCase addFeatureUseCase, EditAssetUseCase editAssetUseCase,
            ReadSensorCalibratedDataUseCase readSensorCalibratedDataUseCase, FeatureFactorySmartSensor featureFactory)
        {
            _addFeatureUseCase = addFeatureUseCase;
            _editAssetUseCase = editAssetUseCase;
            _readSensorCalibratedDataUseCase = readSensorCalibratedDataUseCase;
            _featureFactory = featureFactory;
        }
        
        protected override Task ExecuteUseCaseAsync()
        {
            // Only two steps have their own fail handlers: the first reports a failure through
            // OnFail, and the review popup calls Stop. The two save steps run only when an asset
            // is given and are marked Optional.
            _flow = Flow.CreateFlow(
                FlowTask.New(CheckIfCalibrationOfCurrentSupported).OnFail(() => OnFail(string.Empty)),
                FlowTask.New(ShowCalibrateCurrentInfoPopup),
                FlowTask.New(ReadCalibratedDataFromSensor),
                FlowTask.New(ShowCalibratedDataPopup).OnFail(Stop),
                FlowTask.New(WriteCalibratedDataToSensor),
                FlowTask.New(SaveMeasuredCurrentSensorFeature)
                    .ExecuteIf(() => Parameters.Asset != null)
                    .Optional(),
                FlowTask.New(SaveCalibratedSpeedNameplateData)
                    .ExecuteIf(() => Parameters.Asset != null)
                    .Optional());
            
            // Only a success handler is passed; failures are reported inside the steps, through
            // their OnFail handlers and DispatchResult.
            _flow.Start(OnSuccess);

            // Returns at once; the steps finish later through dialogs and callbacks.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Stops the nested read use case, which was started with this object as its callback.
        /// </summary>
        protected override void StopUseCase()
        {
            _readSensorCalibratedDataUseCase.Stop();
        }
        
        /// <summary>
        /// The error text is not passed on; the callback only learns that the write failed.
        /// </summary>
        protected override void OnFail(string error)
        {
            Callback?.OnWriteCalibratedDataFail();
        }

        private void CheckIfCalibrationOfCurrentSupported()
        {
            // A sensor type with no nameplate builder registered fails this first step, which is
            // then reported through OnFail.
            _nameplateBuilder = DependencyManager.ResolveKeyed<INameplateModelBuilder>(Parameters.SensorInfo.SensorTypeKey);
            if (_nameplateBuilder != null)
                _flow.Next();
            else
                _flow.Fail();
        }

        private async void ShowCalibrateCurrentInfoPopup()
        {
            await Popup.ShowMessageAsync(
                Localization.GetString("Text_SensorMeasuredCurrent"),
                Localization.GetString("CalibrateCurrentInfoPopup_Description"),
                Localization.GetString("Button_Cancel"),
                Localization.GetString("Button_OK"),
                result =>
                {
                    // Any dialog result other than Ok ends the flow.
                    if (result == DialogResult.Ok)
                        _flow.Next();
                    else
                        _flow.Fail();
                },
                false,
                true
            );
        }

        private async void ReadCalibratedDataFromSensor()
        {
            // Results come back through the ReadSensorCalibratedDataUseCase.ICallback members
            // below, which advance or fail the flow.
            await _readSensorCalibratedDataUseCase.ExecuteAsync(new ReadSensorCalibratedDataUseCase.Parameter
            {
                Asset = Parameters.Asset,
                AutoConnectionClose = false
            }, this);
        }

        void ReadSensorCalibratedDataUseCase.ICallback.OnReadCalibratedDataSuccess(ReadCalibratedData.Result result)
        {
            _calibratedData = result.CalibratedData;
            _flow.Next();
        }
        
        void ReadSensorCalibratedDataUseCase.ICallback.OnReadCalibratedDataFail()
        {
            // A failed read is reported to the caller as a failed write and clears the asset's
            // communicating flag, and then the flow fails.
            DispatchResult(false);
            _flow.Fail();
        }
        
        void ReadSensorCalibratedDataUseCase.ICallback.OnCommandProgress(string status)
        {
            DispatchProgress(status);
        }

        private async void ShowCalibratedDataPopup()
        {
            // The review popup is given a threshold of 70% of the nameplate current.
            var minCurrent = GetMinimumNameplateCurrent();
            await Popup.ShowSensorCalibratedDataPopupAsync(_calibratedData, minCurrent, result =>
            {
                if (result == DialogResult.Ok)
                    _flow.Next();
                else
                    _flow.Fail();
            });
        }

        /// <summary>
        /// Reads the asset's "Nameplate_Current" property and returns 70% of it; for example, "10"
        /// gives about 7.
        /// </summary>
        private float GetMinimumNameplateCurrent()
        {
            var amperageString = Parameters.Asset?.AssetProperties?.Find(p => p.AssetPropertyType == "Nameplate_Current")?.AssetPropertyValue;
            ParseUtils.TryParseFloat(amperageString, out var amperage);
            return amperage * 0.7f;
        }

        private async void WriteCalibratedDataToSensor()
        {
            // The asset is marked as communicating while the job runs, and DispatchResult clears
            // the mark when the write ends.
            if (Parameters.Asset != null)
                Parameters.Asset.IsCommunicating = true;

            // The measured current from the read step is placed in Parameters before the job runs.
            Parameters.MeasuredCurrent = _calibratedData.MeasuredCurrent;
            await ExecuteSdkJobAsync();
        }

        void WriteCalibratedData.ICallback.OnStatusChanged(string status)
        {
            DispatchProgress(status);
        }

        void WriteCalibratedData.ICallback.OnEnd(bool isSuccessful, string message, SensorCalibratedData calibratedData)
        {
            // The job's returned data replaces the read values, so the save steps store what the
            // write reported.
            _calibratedData = calibratedData;
            DispatchResult(isSuccessful);
            
            if (isSuccessful)
                _flow.Next();
            else
                _flow.Fail();
        }
        
        /// <summary>
        /// No callback is passed, so the flow moves on once the awaited call returns, whatever the
        /// post's outcome.
        /// </summary>
        private async void SaveMeasuredCurrentSensorFeature()
        {
            var featureRequest = _featureFactory.BuildSensorCalibratedData((AssetSensorResponse)Parameters.Asset, _calibratedData);
            await _addFeatureUseCase.ExecuteAsync(
                new AddFeatureUseCase.Parameters
                {
                    Asset = Parameters.Asset,
                    FeatureRequest = featureRequest
                },
                null
            );
            _flow.Next();
        }

        private async void SaveCalibratedSpeedNameplateData()
        {
            // CalibratedSpeed is sent as its ToString text. If the builder returns null the asset
            // is left unchanged, but the flow still moves on.
            var calibratedSpeed = await _nameplateBuilder.BuildNameplateDataItemForServerAsync("CalibratedSpeed", _calibratedData.CalibratedSpeed.ToString());

            if (calibratedSpeed != null)
            {
                await _editAssetUseCase.ExecuteAsync(new EditAssetUseCase.Parameters
                {
                    Asset = Parameters.Asset,
                    EditRequest = new EditAssetRequest(Parameters.Asset, calibratedSpeed)
                }, null);
            }

            _flow.Next();
        }

        /// <summary>
        /// Shows a message that hides itself; the success callback has already been sent by
        /// DispatchResult when the write ended.
        /// </summary>
        private async void OnSuccess()
        {
            await Popup.ShowMessageAndAutoHideAsync(
                null,
                Localization.GetString("Text_WriteMeasuredCurrentSuccess"),
                null);
        }

        private void DispatchResult(bool isSuccessful)
        {
            // Without an asset, only the callback is notified.
            if (Parameters.Asset != null)
            {
                Parameters.Asset.IsCommunicating = false;
                // The measurement status is rebuilt with no progress text, replacing the last
                // status set by DispatchProgress.
                Parameters.Asset.MeasurementStatus = AssetUtils.BuildAssetStatus(Parameters.Asset, null);
            }

            if (isSuccessful)
                Callback?.OnWriteCalibratedDataSuccess();
            else
                Callback?.OnWriteCalibratedDataFail();
        }

        private void DispatchProgress(string status)
        {
            // Progress text from both the read and the write job goes into the asset's measurement
            // status before it is passed on.
            if (Parameters.Asset != null)
                Parameters.Asset.MeasurementStatus = AssetUtils.BuildAssetStatus(Parameters.Asset, status);

            Callback?.OnCommandProgress(status);
        }
    }
}
