using DRAVEVIO.Connectivity.SDK.Core.Attributes;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Command.Models;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Entities;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Listeners
{
    /// <summary>
    /// Read cumulative command listener.
    /// </summary>
    /// <seealso cref="IDeviceCommandListener{CommandError}" />
    public interface IReadCumulativeListener : IGenericMachineProcessorListener
    {
        /// <summary>
        /// Called when the cumulative request is finished.
        /// </summary>
        /// <param name="cumulative">The cumulative read.</param>
        void OnCumulativeRead(GenericMachineCumulative cumulative);
    }

}
