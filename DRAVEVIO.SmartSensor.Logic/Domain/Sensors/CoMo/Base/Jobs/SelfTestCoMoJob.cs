/*
 * Runs a device self-test. The job connects, authenticates, then sends a request that carries the
 * caller's new-test flag and the current time. The factory turns the returned test data into a
 * feature, which is reported through OnJobEnd.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class SelfTestCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        private readonly FeatureFactoryCoMo _featureFactory;
        /// <summary>
        /// Recreated at the start of every run, so a result from an earlier run is never reported
        /// again.
        /// </summary>
        private Result _result;

        public SelfTestCoMoJob(ILocalization localization, IPopupManager popup, FeatureFactoryCoMo featureFactory) : base(localization, popup)
        {
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();
            // Each step is gated on the previous one, and this method ends the job only on the
            // full success path; a failed step leaves ending to OnError or the base class.
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var request = new CoMoSelfTestRequest()
                    {
                        NewTest = parameter.TriggerNewTest,
                        CurrentUnixTimeMillis = DateUtils.GetUtcEpochMillisNow()
                    };
                    var selfTest = await SelfTestAsync(request);
                    // A null reply means no feature is built and EndAsync is not called from here.
                    if (selfTest != null)
                    {
                        _result.SelfTestFeature = _featureFactory.BuildSelfTestFeature(parameter.Asset, selfTest);
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // The result is passed even when the job fails, in which case SelfTestFeature stays
            // unset.
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }
    }
}
