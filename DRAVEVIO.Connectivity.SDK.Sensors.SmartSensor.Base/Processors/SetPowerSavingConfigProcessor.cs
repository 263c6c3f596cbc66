/*
 * Writes a weekly power-saving schedule one day at a time. For each day it sends that day's config
 * and waits for one notification before moving on, then tells listeners and returns true. Days
 * follow the DayOfWeek values from Sunday (0) to Saturday (6), and that integer is sent as the
 * day.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class SetPowerSavingConfigProcessor :
        MaintenanceProcessor<SmartSensorPowerSavingConfig, bool, ISetPowerSavingConfigListener>
    {
        public SetPowerSavingConfigProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(SmartSensorPowerSavingConfig config)
        {
            var days = Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>();
            foreach (var day in days)
            {
                // WeekConfig is indexed by every day of the week. Each write is awaited so the
                // writes do not overlap.
                await WritePowerSavingDayConfigAsync(day, config.WeekConfig[day]);
            }
            // Success is reported once all seven writes return, with no check of the replies.
            Listeners.DispatchEvents(p => p.OnTimeIntervalSetSuccess());
            return true;
        }

        private async Task WritePowerSavingDayConfigAsync(DayOfWeek day, SmartSensorPowerSavingDayConfig dayConfig)
        {
            var sendData = SmartSensorRequestFactory.BuildSetPowerSavingDayConfig((int)day, dayConfig);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnAckAsync, this, 0);
        }

        /// <summary>
        /// The reply content is ignored, so any notification counts as an acknowledgement.
        /// </summary>
        private Task<bool> OnAckAsync(byte[] data)
        {
            return Task.FromResult(true);
        }
    }
}
