/*
 * Resets data on a sensor through an SDK job resolved by sensor type. The job is first asked
 * whether the requested reset type is supported for the sensor's type and firmware. An unsupported
 * request and a failed job both end in OnResetSensorFail, and only a successful job reaches
 * OnResetSensorSuccess.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ResetSensorData;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ResetSensorDataUseCase : SdkBaseUseCase<ISdkJob, ResetSensorDataUseCase.Parameter, ResetSensorDataUseCase.ICallback>, ICallback
    {
        protected override async Task ExecuteUseCaseAsync()
        {
	        // An unsupported reset never starts the job. It fails with an empty message, so
	        // callers get no error text in that case.
	        if (await SdkJob.IsSupportedAsync(Parameters.SensorInfo.SensorTypeKey, Parameters.ResetType, Parameters.SensorInfo.FirmwareVersion))
		        await ExecuteSdkJobAsync();
	        else 
		        OnFail(string.Empty);
        }

        protected override void OnFail(string error)
        {
            Callback?.OnResetSensorFail(error);
        }

        /// <summary>
        /// Callers can use this before executing. The job's check runs only when the base check for
        /// the sensor type passes, and firmwareVersion is passed on as null when omitted.
        /// </summary>
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, Sensors.Contracts.Jobs.ResetSensorData.ResetType resetType, string firmwareVersion = null)
        {
	        var job = Contracts.DependencyManager.ResolveKeyed<ISdkJob>(sensorTypeKey); 

	        var supported = base.IsSupported(sensorTypeKey);
	        if (supported)
		        supported = await job.IsSupportedAsync(sensorTypeKey, resetType, firmwareVersion);
	        
	        return supported;
        }

        /// <summary>
        /// Maps the job's end onto the caller's success or failure, forwarding the job's message on
        /// failure.
        /// </summary>
        void Sensors.Contracts.Jobs.ResetSensorData.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
                Callback?.OnResetSensorSuccess();
            else
                Callback?.OnResetSensorFail(message);
        }

        public class Parameter : Sensors.Contracts.Jobs.ResetSensorData.Parameter
        {
	        public Parameter() {}
        }
	    
        public interface ICallback
        {
            void OnResetSensorSuccess();
            void OnResetSensorFail(string message);
        }
    }
}
