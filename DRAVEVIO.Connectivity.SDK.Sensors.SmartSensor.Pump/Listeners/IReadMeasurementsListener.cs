namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners
{
    using Core.Command;
    using Models;
    using Sensors.SmartSensor.Base.Models;

    /// <summary>
    /// Defines an interface for a listener that listens to events from the <see cref="Processors.ReadMeasurementsProcessor"/> processor.
    /// </summary>
    /// <seealso cref="IPumpSensorProcessorListener"/>
    /// <seealso cref="IDeviceCommandListener{TError}" />
    public interface IReadMeasurementsListener : 
        IPumpSensorProcessorListener,
        IFlowEventListener<PumpSensorMeasurementsResponse>
    {
        /// <summary>
        /// Called when there is a fresh cached result in the device.
        /// </summary>
        /// <param name="measurements">The measurements.</param>
        void OnResultUpToDate(PumpSensorMeasurementsResponse measurements);

        /// <summary>
        /// Called when battery level is successfully read.
        /// </summary>
        /// <remarks>
        /// Triggered by the event <see cref="PumpSensorReadMeasurementEvents.ReadingBatteryEvent"/>
        /// </remarks>
        /// <param name="batteryVoltage">The battery voltage.</param>
        void OnBatteryRead(float batteryVoltage);

        /// <summary>
        /// Called when sensor self-test is successfully completed.
        /// </summary>
        /// <remarks>
        /// Triggered by the event <see cref="PumpSensorReadMeasurementEvents.SelfTestEvent"/>
        /// </remarks>
        /// <param name="result">The self-test result.</param>
        void OnSelfTestComplete(SmartSensorSelfTest result);

        /// <summary>
        /// Called when on-demand trend read is successfully completed.
        /// </summary>
        /// <remarks>
        ///  Triggered by the event <see cref="PumpSensorReadMeasurementEvents.ReadingTrendOnDemandEvent"/>
        /// </remarks>
        /// <param name="isSuccess">true if the trend is successfully read; others, false</param>
        void OnReadTrendOnDemandComplete(bool isSuccess);
    }
}
