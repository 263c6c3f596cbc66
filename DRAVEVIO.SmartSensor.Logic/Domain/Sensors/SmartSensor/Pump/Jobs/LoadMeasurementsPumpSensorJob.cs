/*
 * Runs one pump-sensor measurement download and reports it through the job callback.
 * ExecuteJobAsync opens the device session, authenticates, sends a measurements request built from
 * the job parameter, and maps the response into _result before ending the job successfully. While
 * the command runs, the SDK calls the listener overrides with battery, self-test and on-demand
 * results, and each is forwarded to the callback as it arrives. OnEnd hands _result to the
 * callback, so it holds whatever mapping has finished by then.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Jobs
{
	public class LoadMeasurementsPumpSensorJob : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
	{
		private readonly MeasurementsMapperPumpSensor _measurementsMapper;
		private readonly NameplateMapperPumpSensor _nameplateMapper;
		private readonly FeatureFactoryPump _featureFactory;
		/// <summary>
		/// Recreated at the start of every execution, so a reused job instance never reports data
		/// from an earlier run.
		/// </summary>
		private Result _result;

		public LoadMeasurementsPumpSensorJob(ILocalization localization,
		                                     IPopupManager popup,
		                                     MeasurementsMapperPumpSensor measurementsMapper,
		                                     NameplateMapperPumpSensor nameplateMapper,
		                                     FeatureFactoryPump featureFactory)
			: base(localization, popup)
		{
			_measurementsMapper = measurementsMapper;
			_nameplateMapper = nameplateMapper;
			_featureFactory = featureFactory;
		}

		protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
		{
			_result = new Result();
			// If begin or authentication fails, nothing below runs and EndAsync(true) is never
			// called from this method.
			if (await BeginAsync(Parameter.SensorInfo.DeviceID).ConfigureAwait(false))
			{
				if (await AuthenticateAsync().ConfigureAwait(false))
				{
					// The self-test check only runs when the parameter asks for it; for example,
					// SelfTestRequest false gives false without querying the asset.
					bool selfTestRequired = Parameter.SelfTestRequest ? await SensorFeatureUtils.IsSelfTestRequiredAsync(parameter.Asset).ConfigureAwait(false) : false;
					// A null nameplate in the parameter stays null in the request instead of being
					// passed to the mapper.
					var sensorNameplate = parameter.NameplateToBeRestored == null ? null : _nameplateMapper.Map(parameter.NameplateToBeRestored);
					// Current time is sent in milliseconds while the last measurement timestamp is
					// passed as given, in a field named for seconds.
					var request = new PumpSensorMeasurementsRequest
					{
						CurrentUnixTimeMillis = DateUtils.GetUtcEpochMillisNow(),
						LastMeasurementUnixTimeSeconds = Parameter.LastMeasurementTimestamp,
						IsSelfTestRequired = selfTestRequired,
						IsNewSelfTest = true,
						MeasurementOnDemand = parameter.MeasurementOnDemand,
						NameplateToBeRestored = sensorNameplate
					};
					PumpSensorMeasurementsResponse measurements = await ReadMeasurementsAsync(request).ConfigureAwait(false);
					// A null response ends this method without calling EndAsync, so the success
					// end is reached only with mapped measurements.
					if (measurements != null)
					{
						MapMeasurements(measurements);

						await EndAsync(true).ConfigureAwait(false);
					}
				}
			}
		}

		protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
		{
			Callback?.OnJobEnd(isSuccessful, message, _result);
		}

		protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
		{
			Callback?.OnJobStatusChanged(status);
		}

		/// <summary>
		/// The battery voltage is wrapped as a feature for the parameter's asset before reaching
		/// the callback.
		/// </summary>
		public override void OnBatteryRead(float batteryVoltage)
		{
			var batteryFeature = _featureFactory.BuildBatteryFeature(Parameter.Asset, batteryVoltage);
			Callback?.OnBatteryRead(batteryFeature);
		}

		public override void OnSelfTestComplete(Connectivity.SDK.Sensors.SmartSensor.Base.Models.SmartSensorSelfTest result)
		{
			// A null self-test result is dropped and the callback is not told.
			if (result != null)
			{
				var selfTestFeature = _featureFactory.BuildSelfTestFeature(Parameter.Asset, result);
				Callback?.OnSelfTestComplete(selfTestFeature);
			}
		}

		public override void OnReadTrendOnDemandComplete(bool success)
		{
			Callback?.OnMeasurementOnDemandComplete(success);
		}

		/// <summary>
		/// Fills measurement data, nameplate and firmware version from the same response; it runs
		/// before EndAsync(true), so OnEnd sees them.
		/// </summary>
		private void MapMeasurements(PumpSensorMeasurementsResponse measurements)
		{
			_result.MeasurementData = _measurementsMapper.Map(Parameter.Asset, measurements);
			_result.Nameplate = _nameplateMapper.Map(measurements.Nameplate);
			_result.FirmwareVersion = measurements.FirmwareVersion;
		}
	}
}
