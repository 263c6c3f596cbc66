/*
 * Gives ECM drive jobs typed wrappers around the drive's commands and a default error path. Each
 * wrapper runs through the shared ExecuteCommandAsync with this object as listener, so the
 * listener methods here receive the command's events. They are empty virtuals for subclasses to
 * override. Any ECM error shows a localized popup and then ends the job as failed.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Helpers;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Jobs
{
    public abstract class SdkJobEcmDriveBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>,
        IEcmDriveListener, IReadNameplateListener, IReadMeasurementsListener, IReadMeasurementsNumberListener, IWriteTimeListener
            where TParameter : SdkJobParameterBase
            where TCallback : ISdkJobCallback
    {
        private readonly ILocalization _localization;

        public SdkJobEcmDriveBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
            _localization = localization;
        }

        /// <summary>
        /// Writes the drive clock, tagging the run with the write-time flow event.
        /// </summary>
        protected async Task<bool> WriteRTCAsync(TimeWriteRequest request)
        {
            return await ExecuteCommandAsync(EcmDriveCommands.Instance.WriteTime, CustomFlowEvents.WriteTimeEvent, this, request);
        }

        protected async Task<EcmDriveNameplate> ReadNameplateAsync()
        {
            // Takes no request, so null is passed; the nameplate comes back as the task result.
            return await ExecuteCommandAsync(EcmDriveCommands.Instance.ReadNameplate, CustomFlowEvents.ReadingNameplateEvent, this, null);
        }

        protected async Task<EcmDriveMeasurementsResponse> ReadMeasurementsAsync(uint timestamp)
        {
            // The timestamp is passed as the command's request, and no flow event is attached.
            return await ExecuteCommandAsync(EcmDriveCommands.Instance.ReadMeasurements, null, this, timestamp);
        }

        public virtual void OnMeasurementsRead(IEnumerable<EcmDriveRecord> records)
        { }

        public virtual void OnMeasurementsNumberRead(int recordsCount)
        { }

        public virtual void OnNameplateRead(EcmDriveNameplate nameplate)
        { }

        public virtual void OnResult(EcmDriveMeasurementsResponse result)
        { }

        public virtual void OnTimeWrite()
        { }

        /// <summary>
        /// Shows the popup before EndAsync, so the user sees the message as the job fails with that
        /// same text.
        /// </summary>
        public virtual async void OnError(EcmError error)
        {
            var message = _localization.GetString("Text_CommunicatingError");
            await ShowMessageAsync(message);
            await EndAsync(false, message);
        }
    }
}
