/*
 * Runs a self-test on a smart sensor and reports the outcome as a feature built for the job's
 * asset. Each run opens the device and authenticates. It then requests a self-test with the
 * parameter's TriggerNewTest flag as NewTest. When a result comes back, the feature factory
 * converts it and the job ends as successful. OnEnd reports whatever _result holds at that point.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    public class SelfTestSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly FeatureFactorySmartSensorBase _featureFactory;

        private Result _result;
        
        public SelfTestSmartSensorJob(
            SmartSensorBaseCommands commands,
            ILocalization localization,
            IPopupManager popup,
            FeatureFactorySmartSensorBase featureFactory)
            : base(localization, popup, commands)
        {
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // A new Result is created per run, so a failed run reports an empty Result rather than
            // the previous run's feature.
            _result = new Result();
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var selfTest = await SelfTestAsync(new SmartSensorSelfTestRequest
                    {
                        NewTest = parameter.TriggerNewTest
                    });
                    
                    // A null self-test skips EndAsync here, and _result keeps no feature.
                    if (selfTest != null)
                    {
                        // Parameter.Asset must be an AssetSensorResponse, or the cast throws.
                        _result.SelfTestFeature = 
                            _featureFactory.BuildSelfTestFeature((AssetSensorResponse) parameter.Asset, selfTest);
                            
                        await EndAsync(true);
                    }
                }
            }
        }
        
        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }
    }
}
