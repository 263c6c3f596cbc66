/*
 * Base for SALT Ultra jobs that only adds the Ultra listener interface to the shared SALT job
 * base, so Ultra device events can reach the job; it defines no commands of its own.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Ultra.Listeners.Common;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Ultra.Jobs
{
    public abstract class SdkJobSaltUltraBase<TParameter, TCallback> : SdkJobSaltBase<TParameter, TCallback>, ISaltUltraListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        public SdkJobSaltUltraBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }
    }
}
