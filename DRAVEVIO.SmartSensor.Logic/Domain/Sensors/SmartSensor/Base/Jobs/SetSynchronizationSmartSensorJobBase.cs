/*
 * Switches speed synchronization on or off for a sensor by connecting, authenticating and then
 * sending one speed-sync request, stopping at the first step that reports failure. Subclasses
 * choose the sensor type put in the request and the feature object handed back on success. The
 * callback given to ExecuteJobAsync is kept in a field because OnEnd, which reports the outcome,
 * receives no callback of its own.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SetSynchronization;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
  public abstract class SetSynchronizationSmartSensorJobBase : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
  {
    /// <summary>
    /// Seconds added to the current UTC epoch time, so the request's timestamp points two minutes
    /// ahead.
    /// </summary>
    private const int TwoMinutesDelaySecs = 120;
    private ICallback _callback;

    public abstract Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion);

    protected abstract SensorFeatureRequest BuildSynchronizationFeature();
    protected abstract SpeedSyncSensorType GetSensorType();

    public SetSynchronizationSmartSensorJobBase(ILocalization localization, IPopupManager popup) :
      base(localization, popup)
    {
    }

    protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
    {
      // Saved here for OnEnd, which reports through this field rather than through the base
      // Callback.
      _callback = callback;

      if (!(await BeginAsync(parameter.SensorInfo.DeviceID)))
      {
        return;
      }
      if (!(await AuthenticateAsync()))
      {
        return;
      }
      // EndAsync(true) below is reached only if begin, authenticate and this write all return
      // true. Example timestamp: if now is 1,000,000 epoch seconds, the request carries 1,000,120.
      var request = new SmartSensorSpeedSync
      {
        SensorType = GetSensorType(),
        Enable = parameter.Enable,
        Timestamp = (int)DateUtils.GetUtcEpochSecondsNow() + TwoMinutesDelaySecs,
        MotorSensorMAC = parameter.MasterSensorMAC
      };

      if (!(await SetSyncSpeedAsync(request)))
      {
        return;
      }
      await EndAsync(true);
    }

    protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
    {
      // The base handling runs first, before the callback hears the outcome.
      base.OnEnd(device, isSuccessful, message);
      // The synchronization feature is built only on success; a failed job reports a null result.
      if (isSuccessful)
      {
        var result = new Result
        {
          SynchronizationFeature = BuildSynchronizationFeature()
        };
        _callback?.OnJobEnd(isSuccessful, message, result);
      }
      else
      {
        _callback?.OnJobEnd(isSuccessful, message, null);
      }
    }
  }
}
