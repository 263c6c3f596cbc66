/*
 * Callbacks for the read-measurements command: up-to-date results, battery voltage, the battery
 * monitoring matrix, on-demand trend completion and self-test results, plus flow events that carry
 * the measurements response.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    public interface IReadMeasurementsListener : ICoMoMotorProcessorListener, IFlowEventListener<CoMoMotorMeasurementsResponse>
    {
        void OnResultUpToDate(CoMoMotorMeasurementsResponse measurements);

        void OnBatteryRead(float batteryVoltage);

        void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix);

        void OnReadTrendOnDemandComplete(bool isSuccess);

        void OnSelfTestComplete(CoMoSelfTest result);
    }
}
