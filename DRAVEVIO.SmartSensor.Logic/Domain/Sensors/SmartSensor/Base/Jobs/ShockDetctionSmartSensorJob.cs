/*
 * Reads a sensor's damage report and turns it into a shock-detection result. After connecting and
 * authenticating, the job sets the status to DamageDetected or NoDamage and builds a
 * shock-detection feature only when damage is found. OnEnd sends the shared _result to the
 * callback and marks it Error when the job failed.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ShockDetection;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
  public class ShockDetectionSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
  {
    readonly FeatureFactorySmartSensorBase _featureFactory;
    Result _result;

    public ShockDetectionSmartSensorJob(ILocalization localization, IPopupManager popup,
      FeatureFactorySmartSensorBase featureFactory) :
      base(localization, popup)
    {
      _featureFactory = featureFactory;
    }

    protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
    {
      // A new result is made for each run, so OnEnd always has an object to mark and report once
      // the run has started.
      _result = new Result();
      if (!(await BeginAsync(parameter.SensorInfo.DeviceID)))
      {
        return;
      }
      if (!(await AuthenticateAsync()))
      {
        return;
      }
      var damageReport = await DamageReportAsync();
      // A null report stops the job here without calling EndAsync.
      if (damageReport == null)
      {
        return;
      }
      // A null or empty report counts as NoDamage; one or more entries count as DamageDetected.
      _result.Status = damageReport.DamageReport?.Any() == true ? ResultStatus.DamageDetected : ResultStatus.NoDamage;
      if (_result.Status == ResultStatus.DamageDetected)
      {
        // parameter.Asset is cast to AssetSensorResponse, which throws if the asset is of another
        // type.
        _result.ShockDetectionFeature = _featureFactory.BuildShockDetectionFeature((AssetSensorResponse)parameter.Asset, damageReport);
      }
      await EndAsync(true);
    }

    protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
    {
      // On failure this overwrites whatever status the run had already set.
      if (!isSuccessful) _result.Status = ResultStatus.Error;
      Callback?.OnJobEnd(isSuccessful, message, _result);
    }
  }
}
