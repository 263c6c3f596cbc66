/*
 * Runs firmware updates over the DFU channel. SdkJobDfuBase plugs into the shared job base,
 * registers itself as the listener for DFU commands, and turns any DFU error into a localized
 * popup followed by a failed end. WriteFirmwareDfuJob picks the update type from the zip content,
 * reports connecting and flushing states, connects to the device, sends the zip, and ends
 * successfully only when the write command returns true. Progress callbacks from the DFU layer are
 * reduced to whole percentages and forwarded only when the value changes.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using System;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.DfuSensor.Jobs
{
    /// <summary>
    /// Empty virtual listener methods let subclasses override only the events they need; OnError is
    /// the one with default behavior.
    /// </summary>
    public abstract class SdkJobDfuBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>,
        IDFUDeviceListener, IWriteFirmwareListener, IFirmwareUpdateListener
            where TParameter : SdkJobParameterBase
            where TCallback : ISdkJobCallback
    {

        public SdkJobDfuBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {

        }

        /// <summary>
        /// Passes this object as the listener, so progress, completion and error events for the
        /// write land in the overrides below; no flow event is attached.
        /// </summary>
        protected async Task<bool> UpdateFirmwareAsync(DFUWriteZipRequest request)
        {
            return await ExecuteCommandAsync(DFUCommands.Instance.WriteZipFile, null, this, request);
        }

        public virtual void OnFirmwareProgress(int current, int total)
        { }

        public virtual void OnFirmwareUpdateComplete()
        { }

        public virtual void OnResult(bool result)
        { }

        /// <summary>
        /// Shows the localized error popup first, then ends the job as failed with the same
        /// message.
        /// </summary>
        public virtual async void OnError(DFUError error)
        {
            var message = Localization.GetString("Text_CommunicatingError");
            await ShowMessageAsync(message);
            await EndAsync(false, message);
        }
    }

    public class WriteFirmwareDfuJob : SdkJobDfuBase<Parameter, ICallback>, Contracts.Jobs.WriteFirmware.ISdkJob
    {
        /// <summary>
        /// Last percentage forwarded. It starts at 0, so a first report that rounds to 0 is not
        /// forwarded.
        /// </summary>
        private int _lastProgress;

        public WriteFirmwareDfuJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Fails fast, before connecting, when the zip holds no update type that matches the
            // bootloader flag.
            var updateType = GetUpdateType(Parameter.FirmwareContent, Parameter.IsBootLoader);
            if (updateType == null) throw new NotSupportedException("There is no DFUFirmwareUpdateType for the given parameters.");

            Callback?.OnJobFirmwareUpdateStateChanged(State.Connecting);

            // When connecting or the write returns false, this method returns without calling
            // EndAsync itself.
            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                Callback?.OnJobFirmwareUpdateStateChanged(State.Flushing);

                var request = new DFUWriteZipRequest
                {
                    UpdateType = (DFUFirmwareUpdateType)updateType,
                    ZipFileContent = Parameter.FirmwareContent
                };

                if (await UpdateFirmwareAsync(request))
                {
                    await EndAsync(true);
                }
            }
        }

        private DFUFirmwareUpdateType? GetUpdateType(byte[] fwContent, bool isBootloader)
        {
            // Casting to nullable makes FirstOrDefault return null when nothing matches, instead
            // of the enum's default value, which could be a real update type.
            var updateTypes = DFUOtaUtils.DetectUpdateTypes(fwContent).Cast<DFUFirmwareUpdateType?>();

            // Bootloader requests take the first type that is not Application; otherwise only
            // Application qualifies. For example, content detected only as Application yields
            // Application normally and null for a bootloader request.
            return isBootloader ? updateTypes.FirstOrDefault(p => p != DFUFirmwareUpdateType.Application)
                                : updateTypes.FirstOrDefault(p => p == DFUFirmwareUpdateType.Application);
        }

        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }

        #region DFU listener methods
        public override void OnFirmwareProgress(int current, int total)
        {
            // Integer percentage, truncated: 511 of 1024 gives 49.9, which becomes 49.
            var progressPercentage = (int)(current / (double)total * 100);

            // Forwards only changes, so many small chunks within one percent produce a single
            // callback.
            if (progressPercentage != _lastProgress)
            {
                Callback?.OnJobFirmwareUpdateProgress(progressPercentage);
                _lastProgress = progressPercentage;
            }
        }
        #endregion

        public bool IsSupported(FirmwareFileResponse fwFile, bool isBootloader)
        {
            // Firmware content arrives base64-encoded, and invalid text makes Convert throw
            // FormatException.
            var fwBytes = Convert.FromBase64String(fwFile.FirmwareContent);

            return GetUpdateType(fwBytes, isBootloader).HasValue;
        }
    }
}
