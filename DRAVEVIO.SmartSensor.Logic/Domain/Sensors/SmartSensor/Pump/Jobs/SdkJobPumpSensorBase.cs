/*
 * Base class for pump-sensor jobs. It connects the smart-sensor job flow to the pump command set
 * and the pump listener interface. Derived jobs call the protected read and write helpers, which
 * run pump commands with this object as listener, so SDK events reach the virtual hooks that
 * subclasses override. Disconnects and connection failures are reported with speed-sync-specific
 * messages when the asset has a master motor MAC feature. All listener hooks do nothing by
 * default, so a job only overrides the events it cares about.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Jobs
{
	public abstract class SdkJobPumpSensorBase<TParameter, TCallback> : SdkJobSmartSensorBase<TParameter, TCallback>, IPumpSensorListener
		where TParameter : SdkJobParameterBase
		where TCallback : ISdkJobCallback
	{
		/// <summary>
		/// Passes the pump command set to the smart-sensor base, so shared steps such as begin and
		/// authenticate run pump commands.
		/// </summary>
		public SdkJobPumpSensorBase(ILocalization localization, IPopupManager popup) : base(localization, popup, PumpSensorCommands.Instance)
		{
			
		}

		public override void OnDeviceDisconnected(Connectivity.SDK.Core.Model.Device device)
		{
			// A speed-synced pump ends with its own error text, and the base handling is skipped.
			if(IsSpeedSyncEnabled())
				EndWithErrorMessage("Text_ConnectionSensorLostSpeedSyncedPump");
			else
				base.OnDeviceDisconnected(device);
		}

		public override void OnDeviceConnectionFailed(Connectivity.SDK.Core.Model.Device device)
		{
			if (IsSpeedSyncEnabled())
				EndWithErrorMessage("Text_ConnectionSensorFailedSpeedSyncedPump");
			else
				base.OnDeviceConnectionFailed(device);
		}

		/// <summary>
		/// Speed sync counts as enabled when the asset's MasterMotorMAC feature value is non-empty;
		/// a missing asset, feature or value, or an empty string, all give false.
		/// </summary>
		private bool IsSpeedSyncEnabled()
		{
			string syncedSensor = Parameter.Asset?.GetFeature("MasterMotorMAC")?.FeatureValue?.ToString();
			bool speedSyncEnabled = !String.IsNullOrEmpty(syncedSensor);
			return speedSyncEnabled;
		}

		/// <summary>
		/// Passes no flow event, unlike the nameplate commands, and this object as listener so
		/// measurement-side events reach the overrides below.
		/// </summary>
		protected async Task<PumpSensorMeasurementsResponse> ReadMeasurementsAsync(PumpSensorMeasurementsRequest request)
		{
			return await ExecuteCommandAsync(PumpSensorCommands.Instance.ReadMeasurements, null, this, request);
		}

		protected async Task<PumpSensorNameplate> ReadNameplateAsync(PumpSensorNameplateReadRequest request)
		{
			return await ExecuteCommandAsync(PumpSensorCommands.Instance.ReadNameplate, CustomFlowEvents.ReadingNameplateEvent, this, request);
		}

		protected async Task<bool> WriteNameplateAsync(PumpSensorNameplateWriteRequest request)
		{
			return await ExecuteCommandAsync(PumpSensorCommands.Instance.WriteNameplate, CustomFlowEvents.WriteNameplateEvent, this, request);
		}

		/// <summary>
		/// No-op defaults for the pump listener interface; derived jobs override only the events
		/// they use.
		/// </summary>
		public virtual void OnResultUpToDate(PumpSensorMeasurementsResponse measurements)
		{ }

		public virtual void OnResult(PumpSensorMeasurementsResponse result)
		{ }

		public virtual void OnCumulativeRead(PumpSensorCumulative cumulative)
		{ }

		public virtual void OnTrendStart(int expectedCount)
		{ }

		public virtual void OnTrendProgress(PumpSensorTrend trend, int current, int total)
		{ }

		public virtual void OnTrendEnd(System.Collections.Generic.IEnumerable<PumpSensorTrend> trends)
		{ }

		public virtual void OnReadTrendOnDemandComplete(bool isSuccess)
		{ }

		public virtual void OnNameplateWriteSuccess()
		{ }

		public virtual void OnNameplateRead(PumpSensorNameplate nameplate)
		{ }

		public virtual void OnNoNameplateSet(PumpSensorNameplate nameplate)
		{ }

		public virtual void OnTrendOnDemandRead(PumpSensorTrend trend)
		{ }
	}
}
