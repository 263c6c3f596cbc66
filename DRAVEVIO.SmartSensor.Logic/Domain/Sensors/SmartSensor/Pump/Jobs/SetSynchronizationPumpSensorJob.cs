/*
 * Pump-specific variant of the smart-sensor speed synchronization job. It reports support only
 * when the firmware has both master motor features. It builds the sync feature from the
 * parameter's master sensor MAC and identifier, sending empty strings when sync is being disabled.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Jobs
{
	public class SetSynchronizationPumpSensorJob : SetSynchronizationSmartSensorJobBase
	{
		private readonly FeatureFactoryPump _featureFactory;

		public SetSynchronizationPumpSensorJob(ILocalization localization,
		                                       IPopupManager popup,
		                                       FeatureFactoryPump featureFactory)
			: base(localization, popup)
		{
			_featureFactory = featureFactory;
		}

		/// <summary>
		/// Both master motor features must be present, and the second is only checked when the
		/// first exists.
		/// </summary>
		public override async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
		{
			bool isSupported = await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, "MasterMotorMAC").ConfigureAwait(false);
			if (isSupported)
				isSupported = await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, "MasterMotorSensorIdentifier").ConfigureAwait(false);
			return isSupported;
		}

		/// <summary>
		/// Disabling writes empty strings, which IsSpeedSyncEnabled in the pump job base then reads
		/// as sync being off.
		/// </summary>
		protected override SensorFeatureRequest BuildSynchronizationFeature()
		{
			string mac = Parameter.Enable ? Parameter.MasterSensorMAC : string.Empty;
			string deviceId = Parameter.Enable ? Parameter.MasterSensorIdentifier : string.Empty;
			return _featureFactory.BuildSyncSpeedFeature(Parameter.Asset, motorSensorMac: mac, motorSensorId: deviceId);
		}

		protected override SpeedSyncSensorType GetSensorType()
		{
			return SpeedSyncSensorType.Pump;
		}
	}
}
