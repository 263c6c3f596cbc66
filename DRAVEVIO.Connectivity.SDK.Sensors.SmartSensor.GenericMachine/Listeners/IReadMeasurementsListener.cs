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
    /// Read measurements command listener.
    /// </summary>
    /// <seealso cref="IDeviceCommandListener{CommandError}" />
    /// <seealso cref="IFlowEventListener{GenericMachineMeasurementsResponse}" />
    public interface IReadMeasurementsListener : IGenericMachineProcessorListener, IFlowEventListener<GenericMachineMeasurementsResponse>
    {
        /// <summary>
        /// Called when we're pretty sure that this read status is all up to date.
        /// </summary>
        /// <param name="measurements">The latest measurements.</param>
        void OnResultUpToDate(GenericMachineMeasurementsResponse measurements);

        /// <summary>
        /// Called when the BATTERY stuff is received.
        /// </summary>
        /// <param name="batteryVoltage">The conditioned battery voltage.</param>
        void OnBatteryRead(float batteryVoltage);

        /// <summary>
        /// Called when the new self test result is read.
        /// </summary>
        /// <param name="result">The result.</param>
        void OnSelfTestComplete(SmartSensorSelfTest result);

        /// <summary>
        /// Called when the read trend on demand is complete.
        /// </summary>
        /// <param name="isSuccess">An indication of success.</param>
        void OnReadTrendOnDemandComplete(bool isSuccess);
    }
}
