/*
 * Runs the on-demand measurement job and keeps the asset's communicating flag and measurement
 * status in step with the job. The flag is raised before the job starts. Each status change keeps
 * it raised and rebuilds the status with the new text. At job end, UpdateStatus is called with
 * null, which clears the flag and rebuilds the status without text before the result or failure is
 * reported.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Utils;
using IsolatedJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadOnDemandMeasurement.ISdkJob;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadOnDemandMeasurement;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class LoadOnDemandMeasurementUseCase : SdkBaseUseCase<IsolatedJob, LoadOnDemandMeasurementUseCase.Parameter, LoadOnDemandMeasurementUseCase.ICallback>,
        DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadOnDemandMeasurement.ICallback
    {
        protected override async Task ExecuteUseCaseAsync()
        {
            // The asset is optional; without one, only the callbacks report progress and outcome.
            if (Parameters.Asset != null) Parameters.Asset.IsCommunicating = true;
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            Callback?.OnMeasurementOnDemandFail(error);
        }

        void DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadOnDemandMeasurement.ICallback.OnJobEnd(bool isSuccessful, Result result, string message)
        {
            // The asset state is cleared before the result callbacks fire, so receivers see the
            // asset as idle.
            UpdateStatus();

            if (isSuccessful) Callback?.OnMeasurementOnDemandSuccess(result);
            else Callback?.OnMeasurementOnDemandFail(message);
        }

        void DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadOnDemandMeasurement.ICallback.OnStatusChanged(string status)
        {
            UpdateStatus(status);
        }

        private void UpdateStatus(string status = null)
        {
            if (Parameters.Asset != null)
            {
                // A status of "Reading" leaves IsCommunicating true, while the null passed at job
                // end sets it false.
                Parameters.Asset.IsCommunicating = status != null;
                Parameters.Asset.MeasurementStatus = AssetUtils.BuildAssetStatus(Parameters.Asset, status);
            }
            // Progress is forwarded only when there is status text, so the final null call sends
            // no progress event.
            if (status != null) Callback?.OnMeasurementOnDemanProgress(status);
        }

        public class Parameter : DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadOnDemandMeasurement.Parameter
        {
        }

        public interface ICallback
        {
            void OnMeasurementOnDemandSuccess(Result result);
            void OnMeasurementOnDemandFail(string message);
            void OnMeasurementOnDemanProgress(string message);
        }
    }
}
