/*
 * Updates a sensor's firmware. It finds the firmware file for the update ID in the sensor
 * information, decodes its Base64 content into Parameters.FirmwareContent, and then runs the SDK
 * write job. Progress, state changes and the final outcome from the job are passed on one to one
 * to the caller's callback. If there is no update or no file content, the use case ends with a
 * localized failure message before any job starts. IsSupportedAsync reuses the same file lookup to
 * ask the keyed job whether it can handle that file.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;
using WriteFirmware = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class WriteFirmwareUseCase :
        SdkBaseUseCase<WriteFirmware.ISdkJob, WriteFirmwareUseCase.Parameter, WriteFirmwareUseCase.ICallback>,
        WriteFirmware.ICallback
    {
        public new class Parameter: WriteFirmware.Parameter
        {
        } 
        
        public interface ICallback
        {
            void OnFirmwareUpdateProgress(int percentage);
            void OnFirmwareUpdateStateChanged(WriteFirmware.State state);
            void OnFirmwareUpdateSuccess();
            void OnFirmwareUpdateFail(string message);
        }

        private readonly FirmwareFileRepository _firmwareFileRepository;
        
        public WriteFirmwareUseCase(FirmwareFileRepository firmwareFileRepository)
        {
            _firmwareFileRepository = firmwareFileRepository;
        }
        
        protected override async Task ExecuteUseCaseAsync()
        {
            // Comparing with true treats a null anywhere in the chain as false, so missing sensor
            // info gives the FirmwareUpdate_NoAvailable failure.
            if (Parameters?.SensorInfo?.FirmwareUpdate?.UpdateAvailable == true)
            {
                // The decoded bytes are stored in Parameters before the job runs; null means there
                // was no usable file content.
                Parameters.FirmwareContent = await GetFirmwareContentAsync();
                if (Parameters.FirmwareContent != null)
                {
                    // Connecting is announced here, before the job starts, ahead of any state
                    // changes the job reports itself.
                    Callback?.OnFirmwareUpdateStateChanged(WriteFirmware.State.Connecting);
                    await ExecuteSdkJobAsync();
                }
                else
                {
                    Callback?.OnFirmwareUpdateFail(Localization.GetString("FirmwareUpdate_NoFile"));
                }
            }
            else
            {
                Callback?.OnFirmwareUpdateFail(Localization.GetString("FirmwareUpdate_NoAvailable"));
            }
            
        }

        protected override void OnFail(string error)
        {
            Callback?.OnFirmwareUpdateFail(error);
        }
        
        /// <summary>
        /// sensorInfo must not be null, because SensorTypeKey is read from it directly. The file
        /// found, which may be null if none matches, is handed to the job as it is.
        /// </summary>
        public async Task<bool> IsSupportedAsync(ISensorInformation sensorInfo, bool isBootloader)
        {
            if (!IsSupported(sensorInfo.SensorTypeKey)) return false;
            
            var job = DependencyManager.ResolveKeyed<WriteFirmware.ISdkJob>(sensorInfo.SensorTypeKey);
            var firmwareFile = await GetFirmwareFileAsync(sensorInfo);
            return job.IsSupported(firmwareFile, isBootloader);
        }
        
        private async Task<byte[]> GetFirmwareContentAsync()
        {
            var firmwareFile = await GetFirmwareFileAsync(Parameters.SensorInfo);

            // Flashloader content is used only for a bootloader update that has some. For example,
            // IsBootLoader true with an empty FlashloaderContent falls back to FirmwareContent,
            // and a missing file gives null.
            var fwContent =
                Parameters.IsBootLoader && !string.IsNullOrEmpty(firmwareFile?.FlashloaderContent)
                    ? firmwareFile.FlashloaderContent
                    : firmwareFile?.FirmwareContent;

            // Null or empty content gives null, which ExecuteUseCaseAsync reports as
            // FirmwareUpdate_NoFile. Content that is not valid Base64 makes
            // Convert.FromBase64String throw FormatException.
            return !string.IsNullOrEmpty(fwContent) ? Convert.FromBase64String(fwContent) : null;
        }
        
        private Task<FirmwareFileResponse> GetFirmwareFileAsync(ISensorInformation sensorInfo)
        {
            // If there is no update ID, the lookup searches for a file whose FirmwareId equals
            // null.
            var firmwareId = sensorInfo?.FirmwareUpdate?.UpdateFirmwareID;
            return _firmwareFileRepository.FindAsync(p => p.FirmwareId == firmwareId);
        }
        
        /// <summary>
        /// The job's message is passed on only when the job fails.
        /// </summary>
        void WriteFirmware.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
            {
                Callback?.OnFirmwareUpdateSuccess();
            }
            else
            {
                Callback?.OnFirmwareUpdateFail(message);
            }
        }
        
        void WriteFirmware.ICallback.OnJobFirmwareUpdateProgress(int percentage)
        {
            Callback?.OnFirmwareUpdateProgress(percentage);
        }
        
        void WriteFirmware.ICallback.OnJobFirmwareUpdateStateChanged(WriteFirmware.State state)
        {
            Callback?.OnFirmwareUpdateStateChanged(state);
        }
    }
}
