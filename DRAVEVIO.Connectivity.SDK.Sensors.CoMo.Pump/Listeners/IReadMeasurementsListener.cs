using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    /// <summary>
    /// Interface to catch the response of a <see cref="Commands.CoMoPumpCommands.ReadMeasurements"/> command.
    /// </summary>
    public interface IReadMeasurementsListener : ICoMoPumpProcessorListener, IFlowEventListener<CoMoPumpMeasurementsResponse>
    {
        /// <summary>
        /// Indicates that a request for the latest data was sent to the sensor and a valid response is available.
        /// </summary>
        /// <param name="measurements">Payload read from the sensor, with the latest data available.</param>
        void OnResultUpToDate(CoMoPumpMeasurementsResponse measurements);

        /// <summary>
        /// Indicates the successfull reading of the battery voltage.
        /// </summary>
        /// <param name="batteryVoltage">Battery Voltage in volt</param>
        void OnBatteryRead(float batteryVoltage);

        /// <summary>
        /// Indicates that a trend on demand reading operation has completed.
        /// </summary>
        /// <param name="isSuccess">True if a valid response was received, false otherwise.</param>
        void OnReadTrendOnDemandComplete(bool isSuccess);

        /// <summary>
        /// Indicates the completion of self testing KPIs.
        /// </summary>
        /// <param name="result">The Self test results of KPI status</param>
        void OnSelfTestComplete(CoMoSelfTest result);

        /// <summary>
        /// Indicates the completion of Battery Monitoring Matrix.
        /// </summary>
        /// <param name="result">Battery Monitoring Matrix of the instance</param>
        void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix result);
    }
}
