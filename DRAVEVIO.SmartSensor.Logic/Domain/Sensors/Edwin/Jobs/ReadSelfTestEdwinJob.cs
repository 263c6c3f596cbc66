/*
 * Runs a self test on an Edwin sensor and returns its outcome as a feature set in a Result when
 * the job ends. After connect and authenticate, the self-test data becomes a self-test feature.
 * For newer firmware, battery percentage features are merged into it, so the callback receives
 * everything in one object.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class ReadSelfTestEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        private readonly FeatureFactoryEdwin _featureFactory;
        /// <summary>
        /// Recreated per run; SelfTestFeature stays unset if the self-test read returns null.
        /// </summary>
        private Result _result;

        public ReadSelfTestEdwinJob(ILocalization localization, IPopupManager popup, FeatureFactoryEdwin featureFactory) : 
            base(localization, popup)
        {
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    EdwinSelfTestData selfTest = await ReadSelfTestAsync();
                    if (selfTest != null)
                    {
                        // Built first because the battery features below are added into its
                        // Features collection.
                        _result.SelfTestFeature = _featureFactory.BuildSelfTestFeature(parameter.Asset, selfTest);

                        // From Ver3_2_8 on, the brownout flag in the self-test data yields battery
                        // percentage features; older firmware reports the self test alone.
                        if (parameter.SensorInfo.FirmwareVersion >= FirmwareVersions.Ver3_2_8)
                        {
                            var batteryFeature = _featureFactory.BuildBatteryPercentageFeature(parameter.Asset, selfTest.BrownoutOccured);
                            _result.SelfTestFeature.Features.AddAll(batteryFeature.Features);
                        }

                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }
    }
}
