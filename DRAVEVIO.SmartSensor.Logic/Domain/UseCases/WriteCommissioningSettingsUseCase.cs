/*
 * Writes commissioning settings to a sensor through its SDK job. When an asset is given, it then
 * records a commissioning-settings feature for that asset through AddFeatureUseCase.
 * ExecuteUseCaseAsync builds a two-step Flow. Each step is moved on or failed from a callback:
 * first the job's OnJobEnd, then AddFeatureUseCase's success or error. The feature request built
 * after a successful write is kept in _featureRequest; it is both posted and returned in the
 * success result. IsSupportedAsync is a separate check that callers can run before starting.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Utils;
using WriteCommissioningSettings = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class WriteCommissioningSettingsUseCase : SdkBaseUseCase<WriteCommissioningSettings.ISdkJob,
            WriteCommissioningSettingsUseCase.Parameter, WriteCommissioningSettingsUseCase.ICallback>,
        WriteCommissioningSettings.ICallback, 
        AddFeatureUseCase.ICallback
    {
        public new class Parameter: WriteCommissioningSettings.Parameter
        {
        }
        
        public interface ICallback
        {
            void OnWriteCommissioningSettingsSuccess(WriteCommissioningSettings.Result result);
            void OnWriteCommissioningSettingsFail(string error);
        }
        
        private readonly AddFeatureUseCase _addFeatureUseCase;
        
        /// <summary>
        /// Builds the feature request that marks the asset's commissioning settings as set, once
        /// the job has succeeded.
        /// </summary>
        private readonly FeatureFactoryBase _featureFactoryBase;
        
        /// <summary>
        /// Set by ExecuteUseCaseAsync and used by every callback to move on or stop, so callbacks
        /// must only arrive after the flow has been started.
        /// </summary>
        private Flow _flow;
        
        /// <summary>
        /// Stays null until the job reports success, and while it is null the post step is skipped.
        /// </summary>
        private SensorFeatureRequest _featureRequest;
        
        public WriteCommissioningSettingsUseCase(
            AddFeatureUseCase addFeatureUseCase,
            FeatureFactoryBase featureFactoryBase)
        {
            _addFeatureUseCase = addFeatureUseCase;
            _featureFactoryBase = featureFactoryBase;
        }

        protected override Task ExecuteUseCaseAsync()
        {
            // The post step runs only if IsPostSensorFeatureRequired holds, and that condition
            // depends on _featureRequest, which OnJobEnd sets.
            _flow = Flow.CreateFlow(
                FlowTask.New(ExecuteJob),
                FlowTask.New(PostSensorFeature)
                    .ExecuteIf(IsPostSensorFeatureRequired));
            
            _flow.Start(OnSuccess, OnFail);

            // Returns at once; completion is reported later through the flow's success and fail
            // handlers, not through this task.
            return Task.FromResult(true);
        }
        
        private async void ExecuteJob()
        {
            await ExecuteSdkJobAsync();
        }
        
        // Job Callbacks
        
        void WriteCommissioningSettings.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
            {
                // The cast needs Parameters.Asset to be an AssetSensorResponse or null; any other
                // asset type throws InvalidCastException here.
                _featureRequest = _featureFactoryBase.BuildSetCommissioningSettingsFeature(
                    (AssetSensorResponse)Parameters.Asset, true);
                _flow.Next();
            }
            else
            {
                _flow.Fail(message);
            }
        }
        
        /// <summary>
        /// String-based failure path; the error text goes to the caller unchanged.
        /// </summary>
        protected override void OnFail(string error)
        {
            Callback?.OnWriteCommissioningSettingsFail(error);
        }
        
        private async void PostSensorFeature()
        {
            // Passes this object as the callback, so the outcome comes back through
            // OnAddSensorFeatureSuccess or OnAddSensorFeatureError, which move the flow on or fail
            // it.
            await _addFeatureUseCase.ExecuteAsync(
                new AddFeatureUseCase.Parameters
                {
                    Asset = Parameters.Asset,
                    FeatureRequest = _featureRequest
                },
                this
            );
        }
        
        private bool IsPostSensorFeatureRequired()
        {
            // Both are needed: the feature is posted for an asset, and the request exists only
            // after a successful write.
            return Parameters.Asset != null && _featureRequest != null;
        }
        
        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            _flow.Next();
        }
        
        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            _flow.Fail(error);
        }
        
        private void OnSuccess()
        {
            // The result carries the request built after the write, including when no asset was
            // given and nothing was posted.
            Callback?.OnWriteCommissioningSettingsSuccess(new WriteCommissioningSettings.Result()
            {
                SetCommissioningSettingsFeature = _featureRequest
            });
        }

        /// <summary>
        /// Flow failure handler; error may be a message string or an ApiError, and ToString turns
        /// it into text, which is null when error is null.
        /// </summary>
        private void OnFail(object error)
        {
            Callback?.OnWriteCommissioningSettingsFail(error?.ToString());
        }
        
        /// <summary>
        /// Returns true only when all of these hold: the settings are required (or the check is
        /// skipped), the sensor type is supported, the firmware has the "SetCommissioningSettings"
        /// feature, and the keyed job accepts dataSource. For example, with skipIfRequiredCheck
        /// false and no settings required for dataSource.Asset, it returns false without checking
        /// the firmware or resolving the job.
        /// </summary>
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion,
            WriteCommissioningSettings.Parameter.DataSource dataSource, bool skipIfRequiredCheck = false)
        {
            // Check if CommissioningSettings are required anyway, if not return false
            var isRequired = skipIfRequiredCheck ||
                             SensorFeatureUtils.IsCommissioningSettingsRequired(dataSource.Asset);
            
            if (isRequired)
            {
                var isSupported = IsSupported(sensorTypeKey) &&
                                  await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, "SetCommissioningSettings");
                
                // Only pass the authorization on to the job if basic requirements are met
                if (isSupported)
                {
                    // Check if the actual job is supported
                    var job = DependencyManager.ResolveKeyed<WriteCommissioningSettings.ISdkJob>(sensorTypeKey);
                    return await job.IsSupportedAsync(dataSource);
                }
            }

            return false;
        }
        
    }
}
