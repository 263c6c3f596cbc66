using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners
{
    /// <summary>
    /// The interface is used to receive the responses of ReadMeasurements.
    /// </summary>
    public interface IReadMeasurementsListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>, IFlowEventListener<SmartSensorMeasurementsResponse>
    {
        /// <summary>
        /// This method is triggered after setting SmartSensorMeasurementsRequest successfully.
        /// </summary>
        /// <param name="measurements">the request result</param>
        void OnResultUpToDate(SmartSensorMeasurementsResponse measurements);

        /// <summary>
        /// This method is triggered after reading battery successfully.
        /// </summary>
        /// <param name="batteryVoltage">battery voltage</param>
        void OnBatteryRead (float batteryVoltage);

        /// <summary>
        /// This method is triggered after doing self test successfully.
        /// </summary>
        /// <param name="result">SmartSensorSelfTest</param>
        void OnSelfTestComplete(SmartSensorSelfTest result);

        /// <summary>
        /// Able to receive if speedMagRMS is written.
        /// </summary>
        /// <param name="success">whether the write succeeded</param>
        void OnSpeedMagRMSWriteComplete(bool success);

        /// <summary>
        /// This method is triggered after reading trend on demand successfully.
        /// </summary>
        /// <param name="isSuccess">whether the read succeeded</param>
        void OnReadTrendOnDemandComplete(bool isSuccess);



    }

}
