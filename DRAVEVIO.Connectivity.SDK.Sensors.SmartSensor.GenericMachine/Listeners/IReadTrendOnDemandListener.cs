using DRAVEVIO.Connectivity.SDK.Core.Attributes;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Command.Models;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Entities;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Listeners
{
    /// <summary>
    /// Read trend on demand command listener.
    /// </summary>
    /// <seealso cref="IDeviceCommandListener{CommandError}" />
    public interface IReadTrendOnDemandListener : IGenericMachineProcessorListener
    {
        /// <summary>
        /// Called when a trend on demand is read.
        /// </summary>
        /// <param name="trend">The trend that was read.</param>
        void OnTrendOnDemandRead(GenericMachineTrend trend);
    }
}
