/*
 * Writes nameplate data to a sensor by running its SDK job, and passes the outcome to the caller's
 * callback, along with any asset the job creates. It also lets callers ask whether the keyed job
 * for a sensor type supports an add-asset request.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Utils;
using WriteNameplate = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class WriteNameplateUseCase :
        SdkBaseUseCase<WriteNameplate.ISdkJob, WriteNameplateUseCase.Parameter, WriteNameplateUseCase.ICallback>,
        WriteNameplate.ICallback
    {
        public interface ICallback
        {
            void OnWriteNameplateSuccess();

            void OnWriteNameplateFail(string message);

            /// <summary>
            /// Has an empty default body, so callbacks that do not care about created assets need
            /// not implement it.
            /// </summary>
            void OnWriteNameplateAssetCreated(AssetExtendedResponse asset) { }
        }
        
        public class Parameter: WriteNameplate.Parameter
        {
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            Callback?.OnWriteNameplateFail(error);
        }
        
        public bool IsAddAssetRequestSupported(SensorTypeKey sensorTypeKey)
        {
            var job = DependencyManager.ResolveKeyed<WriteNameplate.ISdkJob>(sensorTypeKey);
            // Returns false instead of throwing when the resolved job is null.
            return job != null && job.IsAddAssetRequestSupported();
        }

        // --- Job Callbacks ---
        void WriteNameplate.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            // The job's message is passed on only when the job fails.
            if (isSuccessful) Callback?.OnWriteNameplateSuccess();
            else Callback?.OnWriteNameplateFail(message);
        }

        void WriteNameplate.ICallback.OnAssetCreated(AssetExtendedResponse asset)
        {
            Callback?.OnWriteNameplateAssetCreated(asset);
        }
    }
}
