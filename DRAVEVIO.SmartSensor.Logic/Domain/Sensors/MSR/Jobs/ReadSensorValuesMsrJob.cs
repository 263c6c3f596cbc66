/*
 * Provides a sensor-values job for MSR sensors that never talks to a device. It immediately
 * reports through the Callback property that the job ended successfully with no sensor features,
 * and then returns an already completed task.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Jobs
{
    public class ReadSensorValuesMsrJob : SdkJobMsrBase<Parameter, ICallback>, ISdkJob
    {
        public ReadSensorValuesMsrJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            Callback?.OnJobEnd(true, null, new Result() {SensorFeatures=null }); 
            return Task.FromResult(true);
        }
    }
}
