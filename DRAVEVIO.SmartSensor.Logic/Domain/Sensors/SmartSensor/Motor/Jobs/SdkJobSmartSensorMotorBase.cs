/*
 * Base class for motor smart-sensor jobs. It wraps the generic ExecuteCommandAsync in one typed
 * helper per motor command. Each helper fixes the device type, the listener interface, the
 * parameter type and the result type. It passes the job itself as the listener, which works
 * because the class implements ISmartSensorMotorListener. The listener callbacks are empty here,
 * and most are virtual so derived jobs can override the ones they need. A derived job calls
 * BeginAsync and AuthenticateAsync from the base chain before these helpers, then calls EndAsync,
 * as the jobs in this namespace do.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Jobs
{
    public abstract class SdkJobSmartSensorMotorBase<TParameter, TCallback> : SdkJobSmartSensorBase<TParameter, TCallback>, ISmartSensorMotorListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        /// <summary>
        /// The shared motor command set is handed to the base, so command lookups there use the
        /// same singleton as the helpers below.
        /// </summary>
        public SdkJobSmartSensorMotorBase(ILocalization localization, IPopupManager popup) : base(localization, popup, SmartSensorCommands.Instance)
        {
        }


        /// <summary>
        /// Passes null as the flow event, unlike the other helpers. No custom progress event is
        /// raised for this command.
        /// </summary>
        protected async Task<SmartSensorMeasurementsResponse> ReadMeasurementsAsync(SmartSensorMeasurementsRequest request)
        {
            return await ExecuteCommandAsync<SmartSensorDeviceType, IReadMeasurementsListener, SmartSensorMeasurementsRequest, SmartSensorMeasurementsResponse>(
                SmartSensorCommands.Instance.ReadMeasurements,
                null,
                this,
                request
            );
        }

        /// <summary>
        /// The generic arguments must match the command: IReadTrendOnDemandListener with a request
        /// in and a SmartSensorTrend out.
        /// </summary>
        protected async Task<SmartSensorTrend> ReadOnDemandMeasurementAsync(SmartSensorTrendOnDemandRequest request)
        {
            return await ExecuteCommandAsync<SmartSensorDeviceType, IReadTrendOnDemandListener, SmartSensorTrendOnDemandRequest, SmartSensorTrend>(
                command: SmartSensorCommands.Instance.ReadTrendOnDemand,
                flowEvent: CustomFlowEvents.ReadMeasurementOnDemand,
                this,
                parameter: request
            );
        }

        /// <summary>
        /// Uses object as the parameter type and supplies no parameter, because reading the
        /// nameplate needs no input.
        /// </summary>
        protected async Task<SmartSensorNameplate> ReadNameplateAsync()
        {
            return await ExecuteCommandAsync<SmartSensorDeviceType, IReadNameplateListener, object, SmartSensorNameplate>(
                command: SmartSensorCommands.Instance.ReadNameplate,
                flowEvent: CustomFlowEvents.ReadingNameplateEvent,
                this
            );
        }

        /// <summary>
        /// The bool result is what WriteNameplateSmartSensorJob uses to decide whether to call
        /// EndAsync.
        /// </summary>
        protected async Task<bool> WriteNameplateAsync(SmartSensorNameplate nameplate)
        {
            return await ExecuteCommandAsync<SmartSensorDeviceType, IWriteNameplateListener, SmartSensorNameplate, bool>(
                command: SmartSensorCommands.Instance.WriteNameplate,
                flowEvent: CustomFlowEvents.WriteNameplateEvent,
                this,
                parameter: nameplate
            );
        }

        /// <summary>
        /// The measured current is sent as the command parameter. The sensor's calibrated data is
        /// returned.
        /// </summary>
        protected async Task<SmartSensorCalibratedData> WriteCalibratedDataAsync(float measuredCurrent)
        {
            return await ExecuteCommandAsync<SmartSensorDeviceType, IWriteCalibratedDataListener, float, SmartSensorCalibratedData>(
                command: SmartSensorCommands.Instance.WriteCalibratedData,
                flowEvent: CustomFlowEvents.WriteCalibratedData,
                this,
                parameter: measuredCurrent
            );
        }

        /// <summary>
        /// Returns the sensor's stored calibrated data. ReadSensorValuesSmartSensorJob treats a
        /// null result as failure and stops.
        /// </summary>
        protected async Task<SmartSensorCalibratedData> ReadCalibratedDataAsync()
        {
            return await ExecuteCommandAsync<SmartSensorDeviceType, IReadCalibratedDataListener, object, SmartSensorCalibratedData>(
                    command: SmartSensorCommands.Instance.ReadCalibratedData,
                    flowEvent: CustomFlowEvents.ReadCalibratedData,
                    this
                );
        }


        #region ISmartSensorMotorListener

        /// <summary>
        /// The empty virtual callbacks below satisfy the listener interface. The data passed into
        /// them is dropped unless a derived job overrides them.
        /// </summary>
        public virtual void OnNameplateRead(SmartSensorNameplate nameplate)
        {
        }

        public virtual void OnNoNameplateSet(SmartSensorNameplate nameplate)
        {
        }

        public virtual void OnResultUpToDate(SmartSensorMeasurementsResponse measurements)
        {
        }


        public virtual void OnCumulativeRead(SmartSensorCumulative cumulative)
        {
        }

        public virtual void OnTrendStart(int expectedCount)
        {
        }

        public virtual void OnTrendProgress(SmartSensorTrend trend, int current, int total)
        {
        }

        public virtual void OnTrendEnd(IEnumerable<SmartSensorTrend> trends)
        {
        }

        public virtual void OnTrendOnDemandRead(SmartSensorTrend trend)
        {
        }


        public virtual void OnNameplateWriteSuccess()
        {
        }


        public virtual void OnResult(SmartSensorMeasurementsResponse result)
        {
        }

        public virtual void OnCalibratedDataWriteSuccess(SmartSensorCalibratedData data)
        {
        }

        public virtual void OnCalibratedDataRead(SmartSensorCalibratedData data)
        {
        }

        public virtual void OnCalibratedDataNotSet()
        {
        }

        public virtual void OnSpeedMagRMSWriteComplete(bool success)
        {
        }

        public virtual void OnReadTrendOnDemandComplete(bool isSuccess)
        {
        }

        /// <summary>
        /// The raw magnetometer callbacks are not virtual, so derived jobs cannot override them and
        /// these events are always ignored.
        /// </summary>
        public void OnRawMagnetometerStart()
        {
        }

        public void OnRawMagnetometerProgress(int current, int total)
        {
        }

        public void OnRawMagnetometerEnd(byte[] result)
        {
        }

        #endregion
    }
}
