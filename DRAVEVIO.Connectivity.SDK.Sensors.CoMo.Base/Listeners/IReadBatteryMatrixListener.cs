/*
 * Shares the name OnBatteryRead with IReadBatteryListener, so a class implementing both gets two
 * overloads.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadBatteryMatrixListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnBatteryRead(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix);
    }
}
