/*
 * Writes a configuration to a sensor through an SDK job and records the result. The base class
 * runs the job via ExecuteSdkJobAsync, and this class also acts as the job's callback. Status
 * updates flow through DispatchProgress into the asset's MeasurementStatus and on to the caller.
 * The end of the job flows through DispatchResult, which clears the asset's communicating flag. On
 * success it builds a feature request from the written config, stores it through AddFeatureUseCase
 * and hands it to the caller.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Errors;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Infrastructure.Entity;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class WriteSensorConfigUseCase : SdkBaseUseCase<ISdkJob,
        WriteSensorConfigUseCase.Parameter,
        WriteSensorConfigUseCase.ICallback>,
        DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.ICallback
    {
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly Common.SDKUtils.Mappers.FeatureFactory.Base.FeatureFactoryBase _featureFactory;
        /// <summary>
        /// Set only when a write succeeds, and passed to OnWriteConfigSuccess right after
        /// SaveSensorConfigAsync assigns it.
        /// </summary>
        private Common.DataModels.Requests.SensorFeatureRequest _configFeature;

        public class Parameter : DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.Parameter
        {
            
            
        }

        public WriteSensorConfigUseCase(AddFeatureUseCase addFeatureUseCase,
                        SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base.FeatureFactoryBase featureFactory)
        {
            _addFeatureUseCase = addFeatureUseCase;
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            // Marks the asset busy for the length of the job; DispatchResult resets the flag when
            // the job ends.
            if (Parameters.Asset != null)
                Parameters.Asset.IsCommunicating = true;

            await ExecuteSdkJobAsync();
        }

        /// <summary>
        /// Failures reported by the base class go to the same callback method as an unsuccessful
        /// job end.
        /// </summary>
        protected override void OnFail(string error)
        {
            Callback?.OnWriteConfigFail(error);
        }

        /// <summary>
        /// Resolves the job registered for this sensor type, then asks it about the firmware
        /// version only if the base IsSupported check passes first.
        /// </summary>
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            var job = Contracts.DependencyManager.ResolveKeyed<ISdkJob>(sensorTypeKey);
            
            var isSupported = IsSupported(sensorTypeKey);
            if (isSupported)
                isSupported = await job.IsSupportedAsync(sensorTypeKey, firmwareVersion);
            
            return isSupported;
        }

        void DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.ICallback.OnStatusChanged(string status)
        {
            DispatchProgress(status);
        }

        void DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.ICallback.OnEnd(bool isSuccessful, string message, SensorConfigData sensorConfig)
        {
            DispatchResult(isSuccessful, message, sensorConfig);
        }

        private async Task SaveSensorConfigAsync(SensorConfigData sensorConfig)
        {
            // Built even when Asset is null, so the success callback still receives a config
            // feature without anything being saved.
            _configFeature = _featureFactory.BuildSensorConfig(Parameters.Asset, sensorConfig);
            
            if (Parameters.Asset != null)
            {
                //Save locally
                await _addFeatureUseCase.ExecuteAsync(parameters: new AddFeatureUseCase.Parameters
                {
                    Asset = Parameters.Asset,
                    FeatureRequest = _configFeature
                });
            }
        }

        private void DispatchProgress(string status)
        {
            if (Parameters.Asset != null)
            {
                // The asset's displayed status is rebuilt from each job status string.
                Parameters.Asset.MeasurementStatus = Utils.AssetUtils.BuildAssetStatus(Parameters.Asset, status);
            }

            Callback?.OnCommandProgress(status);
        }
        
        /// <summary>
        /// Declared async void because the synchronous OnEnd cannot await it; the success callback
        /// fires only after the save finishes.
        /// </summary>
        private async void DispatchResult(bool isSuccessful, string message, SensorConfigData sensorConfig)
        {
            if (Parameters.Asset != null)
            {
                Parameters.Asset.IsCommunicating = false;
                // Passing a null status rebuilds the asset status without a job message.
                Parameters.Asset.MeasurementStatus = Utils.AssetUtils.BuildAssetStatus(Parameters.Asset, null);
            }

            if (isSuccessful)
            {
                await SaveSensorConfigAsync(sensorConfig);
                Callback?.OnWriteConfigSuccess(_configFeature);
            }
            else
            {
                Callback?.OnWriteConfigFail(message);
            }
        }

        public interface ICallback
        {
            void OnWriteConfigSuccess(Common.DataModels.Requests.SensorFeatureRequest configFeature);
            void OnWriteConfigFail(string message);
            void OnCommandProgress(string status);
        }
    }
}
