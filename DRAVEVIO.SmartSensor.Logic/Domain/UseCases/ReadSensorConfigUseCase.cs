/*
 * Reads a sensor's configuration through an SDK job chosen by sensor type. The asset is marked as
 * communicating while the job runs, and its status text is updated as the job reports progress.
 * When the job succeeds, the returned configuration becomes a feature request through the feature
 * factory and is stored through AddFeatureUseCase before the caller hears of success. Failures go
 * straight to OnReadConfigFail. Callers can check IsSupportedAsync before executing.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ReadSensorConfigUseCase : SdkBaseUseCase<ISdkJob, ReadSensorConfigUseCase.Parameter, ReadSensorConfigUseCase.ICallback>, ICallback
    {
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly FeatureFactoryBase _featureFactory;
	    
        public ReadSensorConfigUseCase(AddFeatureUseCase addFeatureUseCase, FeatureFactoryBase featureFactory)
        {
	        _addFeatureUseCase = addFeatureUseCase;
	        _featureFactory = featureFactory;
        }
	    
        protected override async Task ExecuteUseCaseAsync()
        {
            // The flag set here is only cleared in OnEnd, which resets it together with the
            // measurement status.
            if (Parameters.Asset != null) Parameters.Asset.IsCommunicating = true;

            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            Callback?.OnReadConfigFail(error);
        }

        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
	        // Support needs both the base-class check for the sensor type and the job's own check
	        // against the firmware version. The job's check is skipped when the base check fails.
	        var job = Contracts.DependencyManager.ResolveKeyed<ISdkJob>(sensorTypeKey); 

	        var supported = base.IsSupported(sensorTypeKey);
	        if (supported)
		        supported = await job.IsSupportedAsync(sensorTypeKey, firmwareVersion);
	        
	        return supported;
        }

        void Sensors.Contracts.Jobs.ReadConfig.ICallback.OnStatusChanged(string status)
        {
            if (Parameters.Asset != null)
            {
                // The reported status is folded into the asset's measurement status. OnEnd later
                // passes null to build the idle status.
                Parameters.Asset.MeasurementStatus = Utils.AssetUtils.BuildAssetStatus(Parameters.Asset, status);
            }
            Callback?.OnCommandProgress(status);
        }

        /// <summary>
        /// This is async void because the job's callback returns void, so the job cannot await the
        /// save that follows.
        /// </summary>
        async void Sensors.Contracts.Jobs.ReadConfig.ICallback.OnEnd(bool isSuccessful, string message, Result result)
        {
            if (Parameters.Asset != null)
            {
                Parameters.Asset.IsCommunicating = false;
                Parameters.Asset.MeasurementStatus = Utils.AssetUtils.BuildAssetStatus(Parameters.Asset, null);
            }

            if (isSuccessful)
            {
				// The save is awaited before OnReadConfigSuccess, so the caller is notified only
				// after AddFeatureUseCase.ExecuteAsync has returned.
				await SaveSensorConfigAsync(result.SensorConfig);
                Callback?.OnReadConfigSuccess(result);
            }
            else
            {
                Callback?.OnReadConfigFail(message);
            }
        }

        private async Task SaveSensorConfigAsync(SensorConfigData sensorConfig)
        {
            // Without an asset nothing is stored, but OnEnd still reports success.
            if (Parameters.Asset != null)
            {
                SensorFeatureRequest featureRequest = _featureFactory.BuildSensorConfig(Parameters.Asset, sensorConfig);

                await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters { Asset = Parameters.Asset, FeatureRequest = featureRequest });
            }
        }

        /// <summary>
        /// Adds no members. It gives callers a parameter type nested in this use case.
        /// </summary>
        public class Parameter : Sensors.Contracts.Jobs.ReadConfig.Parameter
        {
	        public Parameter() {}
        }
	    
        public interface ICallback
        {
            void OnReadConfigSuccess(Sensors.Contracts.Jobs.ReadConfig.Result result);
            void OnReadConfigFail(string message);
            void OnCommandProgress(string status);
        }
    }
}
