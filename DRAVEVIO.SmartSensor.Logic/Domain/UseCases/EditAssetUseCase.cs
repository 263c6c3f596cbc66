/*
 * Saves edits to an asset by running a fixed sequence of steps through a Flow. Each step moves the
 * flow on with _flow.Next or _flow.Fail, often from callbacks of other use cases. The steps write
 * the nameplate to the sensor when needed, add sensor features affected by the edit, and send the
 * edit to the backend, storing the mapped response locally. They then try to write commissioning
 * settings and download firmware, and finally stop the sensor use cases. ExecuteAsync only starts
 * the flow; the outcome reaches the caller through ICallback, and sensor write failures go through
 * the flow's retry dialog.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Network.Mapping;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// The explicit callback implementations let the child use cases drive the shared _flow.
    /// Per-run state lives in fields, so concurrent runs on one instance would overwrite each
    /// other.
    /// </summary>
    public class EditAssetUseCase : IUseCase<EditAssetUseCase.Parameters, EditAssetUseCase.ICallback>, WriteNameplateUseCase.ICallback, WriteCommissioningSettingsUseCase.ICallback, AddFeatureUseCase.ICallback
    {
        public class Parameters
        {
            public AssetExtendedResponse Asset { get; set; }
            public EditAssetRequest EditRequest { get; set; }
            public NameplateData NameplateForSensor { get; set; }
        }

        public interface ICallback
        {
            void OnEditAssetSuccess(AssetExtendedResponse response);
            void OnEditAssetError(string error);
        }

        readonly IApiInvoker _apiInvoker;
        readonly IPopupManager _popup;
        readonly ILocalization _localization;
        readonly AssetRepository _assetRepo;

        readonly WriteNameplateUseCase _writeNameplateUseCase;
        readonly DownloadFirmwareUseCase _downloadFirmwareUseCase;
        readonly WriteCommissioningSettingsUseCase _writeCommissioningSettingsUseCase;
        readonly AddFeatureUseCase _addFeatureUseCase;

        Parameters _parameters;
        /// <summary>
        /// May be null, which is why OnSuccess and OnFail use ?. on it.
        /// </summary>
        ICallback _callback;

        /// <summary>
        /// Every step and callback advances through this field, so it is assigned before Start is
        /// called.
        /// </summary>
        Flow _flow;

        public EditAssetUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization, WriteNameplateUseCase writeNameplateUseCase, DownloadFirmwareUseCase downloadFirmwareUseCase, WriteCommissioningSettingsUseCase writeCommissioningSettingsUseCase, AddFeatureUseCase addFeatureUseCase, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
            _writeNameplateUseCase = writeNameplateUseCase;
            _downloadFirmwareUseCase = downloadFirmwareUseCase;
            _writeCommissioningSettingsUseCase = writeCommissioningSettingsUseCase;
            _addFeatureUseCase = addFeatureUseCase;
            _assetRepo = assetRepository;
        }

        public Task ExecuteAsync(Parameters parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;

            // Order matters: features are added before the backend edit, and Disconnect is flagged
            // to run even after a failure. That step stops use cases whose connections were left
            // open by AutoConnectionClose = false.
            _flow = Flow.CreateFlow(
                FlowTask.New(WriteNameplate).ExecuteIf(IsWriteNameplateRequired),
                FlowTask.New(AddAffectedSensorFeatures),
                FlowTask.New(EditAssetBackendCall),
                FlowTask.New(WriteCommissioningSettings).ExecuteIf(IsWriteCommissioningSettingsRequiredAsync).Optional(),
                FlowTask.New(DownloadFirmwareFile).Optional(),
                FlowTask.New(Disconnect).RunEvenIfFlowFails());
            _flow.Start(OnSuccess, OnFail);

            // Returns an already-completed task, so awaiting ExecuteAsync does not wait for the
            // edit to finish.
            return Task.FromResult(true);
        }

        public void Stop()
        {

        }

        bool IsWriteNameplateRequired()
        {
            // Both a nameplate in the parameters and support for the asset's sensor type are
            // needed.
            return _parameters.NameplateForSensor != null
                && _writeNameplateUseCase.IsSupported(_parameters.Asset.SensorTypeKey);
        }

        async void WriteNameplate()
        {
            // AutoConnectionClose = false keeps the sensor connection for later steps, and
            // ShowPopups = false leaves error handling to this class.
            await _writeNameplateUseCase.ExecuteAsync(new WriteNameplateUseCase.Parameter
            {
                Asset = _parameters.Asset,
                Nameplate = _parameters.NameplateForSensor,
                ShowPopups = false,
                AutoConnectionClose = false,
            }, this);
        }

        void WriteNameplateUseCase.ICallback.OnWriteNameplateSuccess()
        {
            _flow.Next();
        }

        void WriteNameplateUseCase.ICallback.OnWriteNameplateFail(string message)
        {
            // A failed write offers a retry through the flow instead of failing it directly.
            ShowRetryDialog("Dialog_Title_Retry_Write_Nameplate", message);
        }

        async void AddAffectedSensorFeatures()
        {
            // Uses the ISensorUtils registered for this sensor type. If none resolves or no
            // features are affected, the step is skipped with Next.
            var sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(_parameters.Asset.SensorTypeKey);
            var features = sensorUtils?.GetAffectedSensorFeaturesByEditAsset(_parameters.Asset, _parameters.EditRequest);

            if (features != null)
            {
                await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
                {
                    Asset = _parameters.Asset,
                    FeatureRequest = features
                }, this);
            }
            else
            {
                _flow.Next();
            }
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            _flow.Next();
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            // A null error passes null as the reason, which OnFail replaces with the Error_Common
            // text.
            _flow.Fail(error?.Message);
        }

        async void WriteCommissioningSettings()
        {
            await _writeCommissioningSettingsUseCase.ExecuteAsync(new WriteCommissioningSettingsUseCase.Parameter
            {
                Asset = _parameters.Asset,
                SettingsDataSource = new Parameter.DataSource() { Asset = _parameters.Asset, SensorProperties = _parameters.Asset?.Sensor?.Properties },
                AutoConnectionClose = false,
                ShowPopups = false
            }, this);
        }

        async Task<bool> IsWriteCommissioningSettingsRequiredAsync()
        {
            var dataSource = new Parameter.DataSource() { Asset = _parameters.Asset, SensorProperties = _parameters.Asset?.Sensor?.Properties };

            return await _writeCommissioningSettingsUseCase.IsSupportedAsync(_parameters.Asset?.SensorTypeKey, _parameters.Asset.FirmwareVersion, dataSource, false);
        }

        void WriteCommissioningSettingsUseCase.ICallback.OnWriteCommissioningSettingsSuccess(Result result)
        {
            _flow.Next();
        }

        void WriteCommissioningSettingsUseCase.ICallback.OnWriteCommissioningSettingsFail(string error)
        {
            ShowRetryDialog("Dialog_Title_Retry_WritingCommissioningSettings", error);
        }

        async void EditAssetBackendCall()
        {
            await _apiInvoker.InvokeAsync<AssetExtendedResponse>(
                AssetApi.EditAsset(_parameters.Asset, _parameters.EditRequest)
                    .OnSuccess(async assetResponse =>
                    {
                        // The response is copied into the existing Asset object, so the reference
                        // later given to OnEditAssetSuccess reflects the backend state. It is
                        // stored locally before the flow advances.
                        DtoMapper.Map(assetResponse, _parameters.Asset);
                        await _assetRepo.PutAsync(_parameters.Asset);
                        _flow.Next();
                    })
                    .OnFailure(apiError =>
                    {
                        _flow.Fail(apiError.Message);
                    })
            );
        }

        async void DownloadFirmwareFile()
        {
            // Next is called once this await completes, with no check of the download result.
            await _downloadFirmwareUseCase.ExecuteAsync(new DownloadFirmwareUseCase.Parameters
            {
                FirmwaresInformation = new[] { _parameters.Asset.FirmwareUpdate },
                RemoveUnneededFiles = false
            });

            _flow.Next();
        }

        void Disconnect()
        {
            // Ends the sessions of both sensor-writing use cases, whose connections were kept open
            // by AutoConnectionClose = false.
            _writeNameplateUseCase.Stop();
            _writeCommissioningSettingsUseCase.Stop();
            _flow.Next();
        }

        void OnSuccess()
        {
            // Reports the same Asset instance that was updated in place by DtoMapper.Map.
            _callback?.OnEditAssetSuccess(_parameters.Asset);
        }

        void OnFail(object failReason)
        {
            // A non-string or empty fail reason falls back to the localized Error_Common text.
            string error = failReason as string;
            if (string.IsNullOrEmpty(error))
                error = _localization.GetString("Error_Common");

            _callback?.OnEditAssetError(error);
        }

        void ShowRetryDialog(string titleKey, string errorMessage)
        {
            var sensorType = _parameters.Asset.SensorTypeKey;
            // The flow shows the retry dialog with the localized title for this step, the sensor
            // type and the error message.
            _flow.ShowRetryDialog(_popup, _localization, titleKey, false, sensorType, errorMessage);
        }
    }
}
