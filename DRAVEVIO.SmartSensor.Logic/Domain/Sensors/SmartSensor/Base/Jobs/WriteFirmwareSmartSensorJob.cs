/*
 * Flashes firmware onto a sensor and reports each stage to the callback. Execution reports
 * Connecting, connects, authenticates, reports Flushing and hands the firmware bytes to
 * UpdateFirmwareAsync. The firmware callbacks overridden below turn progress, verifying and
 * updating events into callback calls, and completion ends the job after a short wait.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
  public class WriteFirmwareSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
  {
    /// <summary>
    /// Last percentage sent. It starts at 0, so a first progress value of 0 is not reported.
    /// </summary>
    int _lastProgress;

    public WriteFirmwareSmartSensorJob(ILocalization localization, IPopupManager popup) :
      base(localization, popup)
    {
    }

    protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
    {
      Callback?.OnJobFirmwareUpdateStateChanged(State.Connecting);

      if (!(await BeginAsync(parameter.SensorInfo.DeviceID)))
      {
        return;
      }
      if (!(await AuthenticateAsync()))
      {
        return;
      }

      Callback?.OnJobFirmwareUpdateStateChanged(State.Flushing);      
      await UpdateFirmwareAsync(new SmartSensorFirmware
      {
        FileContent = Parameter.FirmwareContent
      });
    }

    protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
    {
      Callback?.OnJobEnd(isSuccessful, message);
    }

    public override void OnFirmwareProgress(int current, int total)
    {
      // Truncating percentage: current 37 of total 200 gives 18.5, reported as 18.
      var progress = (int)((double)current / total * 100.0);
      // Repeated chunk events that round to the same percentage are dropped, so the callback sees
      // each value once.
      if (progress == _lastProgress)
      {
        return;
      }

      Callback?.OnJobFirmwareUpdateProgress(progress);
      _lastProgress = progress;
    }

    public override void OnFirmwareVerifing()
    {
      Callback?.OnJobFirmwareUpdateStateChanged(State.Verifing);
    }

    public override void OnFirmwareUpdating()
    {
      Callback?.OnJobFirmwareUpdateStateChanged(State.Updating);
    }

    public override async void OnFirmwareUpdateComplete()
    {
      // Waits two seconds after the completion event before ending the job as successful.
      await Task.Delay(2000);
      await EndAsync(true);
    }
    
    public bool IsSupported(FirmwareFileResponse fwFile, bool isFlashLoader)
    {
      // A flash loader needs FlashloaderContent and normal firmware needs FirmwareContent. Either
      // one counts as present only if it is non-null and non-empty.
      return isFlashLoader ? !string.IsNullOrEmpty(fwFile.FlashloaderContent) : !string.IsNullOrEmpty(fwFile.FirmwareContent);
    }
  }
}
