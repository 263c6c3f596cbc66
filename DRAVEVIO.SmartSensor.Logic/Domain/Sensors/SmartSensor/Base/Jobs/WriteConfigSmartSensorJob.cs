/*
 * Writes a configuration to a sensor. After connecting and authenticating, it maps the requested
 * config to a tag config and writes it, ending the job only when the write returns true. Status
 * changes go to the callback, and OnEnd sends back the config the caller asked for. Any sensor
 * type and firmware is accepted.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
  public class WriteConfigSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
  {
    readonly SensorConfigMapperSmartSensor _configMapper;
    Parameter _parameter;

    public WriteConfigSmartSensorJob(SmartSensorBaseCommands commands, ILocalization localization, IPopupManager popup, SensorConfigMapperSmartSensor configMapper) :
      base(localization, popup, commands)
    {
      _configMapper = configMapper;
    }

    protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
    {
      // Kept before any step runs so OnEnd can return the requested config.
      _parameter = parameter;
      if (!(await BeginAsync(parameter.SensorInfo.DeviceID)))
      {
        return;
      }
      if (!(await AuthenticateAsync()))
      {
        return;
      }
      SmartSensorTagConfig sensorConfig = _configMapper.Map(parameter?.SensorConfig);
      bool result = await WriteConfigAsync(sensorConfig);
      // A false result skips EndAsync, so the success end is never reported from here.
      if (result)
      {
        await EndAsync(true);
      }
    }

    protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
    {
      Callback?.OnStatusChanged(status);
    }

    protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
    {
      // Sends back the config from the parameter, not anything read back from the sensor.
      Callback?.OnEnd(isSuccessful, message, _parameter.SensorConfig);
    }

    public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
    {
      // Support does not depend on sensor type or firmware version.
      return Task.FromResult(true);
    }
  }
}
