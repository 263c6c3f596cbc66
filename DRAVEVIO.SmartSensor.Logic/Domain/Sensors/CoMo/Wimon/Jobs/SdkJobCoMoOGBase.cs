/*
 * Shared base for CoMo OG sensor jobs that adds WirelessHART settings and MO schedule commands on
 * top of SdkJobCoMoBase. Each protected helper calls the inherited ExecuteCommandAsync with a
 * command from CoMoOGCommands.Instance and passes the job itself as the listener, which is why the
 * class implements the matching listener interfaces. The generic arguments name the device type,
 * the listener interface, the request type and the result type. The listener hooks here are empty
 * virtual methods, so subclasses can override only the ones they need.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs
{
    public abstract class SdkJobCoMoOGBase<TParameter, TCallback> : SdkJobCoMoBase<TParameter, TCallback>,
        ICoMoOGListener,
        IReadWHSettingsListener,
        IFlowEventListener<CoMoOGWirelessHartSettings>,
        IWriteWHSettingsListener,
        IReadMOScheduleListener,
        IWriteMOScheduleListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        public SdkJobCoMoOGBase(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        /// <summary>
        /// This read sends no request payload, so the request type is object and no request
        /// argument is passed.
        /// </summary>
        protected async Task<CoMoOGWirelessHartSettings> ReadWirelessHartSettingsAsync()
        {
            return await ExecuteCommandAsync<CoMoOGDeviceType, IReadWHSettingsListener, object, CoMoOGWirelessHartSettings>(CoMoOGCommands.Instance.ReadWirelessHartSettings, null, this);
        }

        /// <summary>
        /// Returns the bool result of the write command, and callers branch on it to decide whether
        /// to call EndAsync(true).
        /// </summary>
        protected async Task<bool> WriteWirelessHartSettingsAsync(CoMoOGWirelessHartSettings request)
        {
            return await ExecuteCommandAsync<CoMoOGDeviceType, IWriteWHSettingsListener, CoMoOGWirelessHartSettings, bool>(CoMoOGCommands.Instance.WriteWirelessHartSettings, null, this, request);
        }

        /// <summary>
        /// The schedule is chosen by a one-byte ID, which is forwarded as the command request.
        /// </summary>
        protected async Task<CoMoOGMOSchedule> ReadMOScheduleAsync(byte scheduleID)
        {
            return await ExecuteCommandAsync<CoMoOGDeviceType, IReadMOScheduleListener, byte, CoMoOGMOSchedule>(CoMoOGCommands.Instance.ReadMOSchedule, null, this, scheduleID);
        }

        protected async Task<bool> WriteMOScheduleAsync(CoMoOGMOSchedule request)
        {
            return await ExecuteCommandAsync<CoMoOGDeviceType, IWriteMOScheduleListener, CoMoOGMOSchedule, bool>(CoMoOGCommands.Instance.WriteMOSchedule, null, this, request);
        }

        public virtual void OndMOScheduleReadSuccess(CoMoOGMOSchedule schedule)
        {
            // No code needed
        }

        public virtual void OndMOScheduleWriteSuccess(CoMoOGMOSchedule schedule)
        {
            // No code needed
        }

        public virtual void OndWHSettingsReadSuccess(CoMoOGWirelessHartSettings whSettings)
        {
            // No code needed
        }

        /// <summary>
        /// There are two OnResult overloads, one taking the settings type and one taking bool, and
        /// both are empty.
        /// </summary>
        public virtual void OnResult(CoMoOGWirelessHartSettings result)
        {
            // No code needed
        }
        public virtual void OndWHSettingsWriteSuccess(CoMoOGWirelessHartSettings whSettings)
        {
            // No code needed
        }

        public virtual void OnResult(bool result)
        {
            // No code needed
        }
    }
}
