/*
 * Reads the tag configuration of a pump sensor and returns it as a list of feature values. After
 * begin and authentication, the configuration is mapped to features, and any reset defaults are
 * appended. OnEnd wraps the list in a result for the callback.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Jobs
{
	public class ReadSensorValuesPumpJob : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
	{
		private readonly SensorConfigMapperSmartSensor _configMapper;
		/// <summary>
		/// Stays null until a configuration has been read and mapped, so an end before that point
		/// passes null Features to the callback.
		/// </summary>
		private List<SensorFeatureValueRequest> _features;

		public ReadSensorValuesPumpJob(ILocalization localization,
		                               IPopupManager popup,
		                               SensorConfigMapperSmartSensor configMapper)
			: base(localization, popup)
		{
			_configMapper = configMapper;
		}

		protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
		{
			if (await BeginAsync(Parameter.SensorInfo.DeviceID))
			{
				if (await AuthenticateAsync())
				{
					// A null configuration ends the method without a success end.
					SmartSensorTagConfig sensorConfig = await ReadConfigAsync();
					if (sensorConfig != null)
					{
						_features = _configMapper.Map(sensorConfig);
						// Defaults are appended after the mapped entries, so on a reset both lists
						// appear together and a key can occur twice.
						_features.AddRange(GetDefaultValues());

						await EndAsync(true).ConfigureAwait(false);
					}
				}
			}
		}

		protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
		{
			Callback?.OnStatusChanged(status);
		}

		protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
		{
			Callback?.OnJobEnd(isSuccessful, message, new Result
			{
				SensorFeatures = new SensorFeatureRequest { Features = _features }
			});
		}

		/// <summary>
		/// On a sensor reset, returns three entries that set power saving mode to 0 and clear the
		/// master motor MAC and identifier. Otherwise it returns an empty list. For example,
		/// IsSensorReset false adds nothing, and true adds three entries stamped with the current
		/// UTC time.
		/// </summary>
		private List<SensorFeatureValueRequest> GetDefaultValues()
		{
			List<SensorFeatureValueRequest> features = new List<SensorFeatureValueRequest>();
			if (Parameter.IsSensorReset)
			{
				features.Add(new SensorFeatureValueRequest { FeatureKey = "PowerSavingMode", FeatureValue = 0, TimeStamp = DateTime.UtcNow });
				features.Add(new SensorFeatureValueRequest { FeatureKey = "MasterMotorMAC", FeatureValue = String.Empty, TimeStamp = DateTime.UtcNow });
				features.Add(new SensorFeatureValueRequest { FeatureKey = "MasterMotorSensorIdentifier", FeatureValue = String.Empty, TimeStamp = DateTime.UtcNow });
			}
			return features;
		}
	}
}
