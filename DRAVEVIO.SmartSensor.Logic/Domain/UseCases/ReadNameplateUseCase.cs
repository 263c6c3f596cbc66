/*
 * Reads a sensor's nameplate through the SDK job. If the sensor turns out to have no nameplate and
 * the caller supplied one to restore, it writes that nameplate back and then reports it as the
 * read result. The asset's communicating flag and status text follow the job's status events, and
 * UpdateStatus clears them when the read or write ends.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ReadNameplateUseCase : SdkBaseUseCase<ISdkJob, ReadNameplateUseCase.Parameter, ReadNameplateUseCase.ICallback>, Sensors.Contracts.Jobs.ReadNameplate.ICallback, ISdkJobCallback, WriteNameplateUseCase.ICallback
    {
        public class Parameter : Sensors.Contracts.Jobs.ReadNameplate.Parameter
        {
            /// <summary>
            /// When set, and the sensor reports that no nameplate is set, this nameplate is written
            /// back instead of returning the empty read.
            /// </summary>
            public NameplateData NameplateToBeRestored { get; set; }
        }

        public interface ICallback
        {
            void OnReadNameplateFinish(Result result);

            void OnReadNameplateFail();

            void OnCommandProgress(string status);
        }

        private readonly WriteNameplateUseCase _writeNameplateUseCase;

        public ReadNameplateUseCase(WriteNameplateUseCase writeNameplateUseCase)
        {
            _writeNameplateUseCase = writeNameplateUseCase;
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            // Asset is optional. Every asset update here is skipped when it is null.
            if (Parameters.Asset != null)
                Parameters.Asset.IsCommunicating = true;

            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            // The error text is dropped, because this callback takes no message.
            Callback?.OnReadNameplateFail();
        }

        protected override void StopUseCase()
        {
            // Stopping also stops a restore write that may be in progress.
            _writeNameplateUseCase.Stop();
        }

        void Sensors.Contracts.Jobs.ReadNameplate.ICallback.OnStatusChanged(string status)
        {
            if (Parameters.Asset != null)
            {
                Parameters.Asset.MeasurementStatus = AssetUtils.BuildAssetStatus(Parameters.Asset, status);
            }

            Callback?.OnCommandProgress(status);
        }

        void Sensors.Contracts.Jobs.ReadNameplate.ICallback.OnEnd(bool isSuccessful, bool noNameplateSet, string message, Result result)
        {
            // Restoring needs all four conditions. For example, a successful read with no
            // nameplate set but no NameplateToBeRestored reports the read result as it is.
            if (isSuccessful && noNameplateSet && Parameters.NameplateToBeRestored != null && Parameters.Asset != null)
            {
                // The status is non-null, so the asset stays marked as communicating during the
                // write.
                UpdateStatus(Localization.GetString("SmartSensorCustomEvent_RestoreNameplate"));
                ExecuteWriteNameplateUseCase();
            }
            else
            {
                UpdateStatus();

                if (isSuccessful)
                    Callback?.OnReadNameplateFinish(result);
                else
                    Callback?.OnReadNameplateFail();
            }
        }

        private async void ExecuteWriteNameplateUseCase()
        {
            // The write reuses the caller's auto-close and popup settings, and its outcome arrives
            // through the two handlers below.
            await _writeNameplateUseCase.ExecuteAsync(new WriteNameplateUseCase.Parameter
            {
                Asset = Parameters.Asset,
                Nameplate = Parameters.NameplateToBeRestored,
                AutoConnectionClose =  Parameters.AutoConnectionClose,
                ShowPopups = Parameters.ShowPopups
            }, this);
        }

        void WriteNameplateUseCase.ICallback.OnWriteNameplateSuccess()
        {
            UpdateStatus();
            // Success reports the restored nameplate with the asset's stored firmware version, not
            // anything read from the sensor.
            Callback?.OnReadNameplateFinish(new Result() { FirmwareVersion = Parameters.Asset.FirmwareVersion, Nameplate = Parameters.NameplateToBeRestored });
        }
        void WriteNameplateUseCase.ICallback.OnWriteNameplateFail(string message)
        {
            UpdateStatus();
            Callback?.OnReadNameplateFail();
        }

        private void UpdateStatus(string status = null)
        {
            if(Parameters.Asset != null)
            {
                // A non-null status keeps the asset communicating, and no argument ends
                // communication and rebuilds the idle status. Listeners hear only non-null
                // statuses.
                Parameters.Asset.IsCommunicating = status != null;
                Parameters.Asset.MeasurementStatus = AssetUtils.BuildAssetStatus(Parameters.Asset, status);
            }

            if (status != null)
                Callback?.OnCommandProgress(status);
        }
    }
}
