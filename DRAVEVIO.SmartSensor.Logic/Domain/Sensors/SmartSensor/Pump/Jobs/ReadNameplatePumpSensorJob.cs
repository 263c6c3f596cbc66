/*
 * Reads the firmware version and nameplate from a pump sensor and reports them through the job
 * callback. After begin and authentication it writes the time, reads the firmware, then uses that
 * firmware version to build the nameplate read request. The mapped nameplate and firmware go into
 * _result, which OnEnd hands over together with the no-nameplate flag.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Jobs
{
	public class ReadNameplatePumpSensorJob : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
	{
		private readonly NameplateMapperPumpSensor _nameplateMapper;
		private Result _result;
		/// <summary>
		/// Set by the SDK callback when the sensor reports no nameplate; it is not cleared at the
		/// start of ExecuteJobAsync.
		/// </summary>
		private bool _noNameplateSet;

		public ReadNameplatePumpSensorJob(ILocalization localization,
		                                  IPopupManager popup,
		                                  NameplateMapperPumpSensor nameplateMapper)
			: base(localization, popup)
		{
			_nameplateMapper = nameplateMapper;
		}

		protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
		{
			_result = new Result();
			if (await BeginAsync(parameter.SensorInfo.DeviceID))
			{
				if (await AuthenticateAsync())
				{
					// The firmware read and nameplate read happen only after the time write
					// succeeds.
					if (await WriteTimeAsync())
					{
						_result.FirmwareVersion = await ReadFirmwareAsync();
						// The nameplate read request needs the firmware version, so a null or
						// empty version stops the job here.
						if (!String.IsNullOrEmpty(_result.FirmwareVersion))
						{
							var readRequest = new PumpSensorNameplateReadRequest
							{
								FirmwareVersion = _result.FirmwareVersion
							};

							var sensorNameplate = await ReadNameplateAsync(readRequest);

							// Only a non-null nameplate leads to the success end.
							if (sensorNameplate != null)
							{
								_result.Nameplate = _nameplateMapper.Map(sensorNameplate);
								await EndAsync(true).ConfigureAwait(false);
							}
						}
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
			// The result may hold just a firmware version if the nameplate read returned null.
			Callback?.OnEnd(isSuccessful, _noNameplateSet, message, _result);
		}
		public override void OnNoNameplateSet(PumpSensorNameplate nameplate)
		{
			_noNameplateSet = true;
		}
	}
}
