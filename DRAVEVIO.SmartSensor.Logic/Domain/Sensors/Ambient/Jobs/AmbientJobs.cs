using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Ambient.Jobs
{
    /// <summary>
    /// The job passes itself as the measurements listener, so command errors arrive in OnError.
    /// </summary>
    public abstract class SdkJobAmbientBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>, IReadMeasurementsListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        protected SdkJobAmbientBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        /// <summary>
        /// Sends an empty request. Callers treat a null response as no measurements.
        /// </summary>
        protected async Task<AmbientMeasurementsResponse> ReadMeasurementsAsync()
        {
            return await ExecuteCommandAsync<AmbientSensorDeviceType, IReadMeasurementsListener, AmbientMeasurementsRequest, AmbientMeasurementsResponse>(
                AmbientSensorCommands.Instance.ReadMeasurements, null, this, new AmbientMeasurementsRequest());
        }

        /// <summary>
        /// Shows the localized error, then ends the job as failed with that same message.
        /// </summary>
        public virtual async void OnError(CommandErrorBase error)
        {
            var message = Localization.GetString("Text_CommunicatingError");
            await ShowMessageAsync(message);
            await EndAsync(false, message);
        }
    }

    public class LoadMeasurementsAmbientJob : SdkJobAmbientBase<LoadMeasurements.Parameter, LoadMeasurements.ICallback>, LoadMeasurements.ISdkJob
    {
        private readonly MeasurementsMapperAmbient _measurementsMapper;
        private LoadMeasurements.Result _result;

        public LoadMeasurementsAmbientJob(ILocalization localization, IPopupManager popup, MeasurementsMapperAmbient measurementsMapper) : base(localization, popup)
        {
            _measurementsMapper = measurementsMapper;
        }

        protected override async Task ExecuteJobAsync(LoadMeasurements.Parameter parameter, LoadMeasurements.ICallback callback = null)
        {
            // Replaced on every run, so OnEnd reports only the current run's result.
            _result = new LoadMeasurements.Result();

            // If BeginAsync fails or no measurements arrive, this method never ends the job itself
            // and MeasurementData stays unset.
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                var measurements = await ReadMeasurementsAsync();
                if (measurements != null)
                {
                    _result.MeasurementData = _measurementsMapper.Map(parameter.Asset, measurements);
                    await EndAsync(true);
                }
            }
        }

        /// <summary>
        /// Callback may be null; status then goes nowhere.
        /// </summary>
        protected override void OnStatusChanged(Device device, string status) => Callback?.OnJobStatusChanged(status);

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message, _result);
    }

    /// <summary>
    /// The ambient sensor has no settings: its values are what it advertises, so reading them only checks it answers.
    /// </summary>
    public class ReadSensorValuesAmbientJob : SdkJobAmbientBase<ReadSensorValues.Parameter, ReadSensorValues.ICallback>, ReadSensorValues.ISdkJob
    {
        private ReadSensorValues.Result _result;

        public ReadSensorValuesAmbientJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(ReadSensorValues.Parameter parameter, ReadSensorValues.ICallback callback = null)
        {
            _result = new ReadSensorValues.Result();

            // The && short-circuits, so nothing is read when BeginAsync fails. The values that are
            // read are discarded.
            if (await BeginAsync(parameter.SensorInfo.DeviceID) && await ReadMeasurementsAsync() != null)
            {
                // Features is an empty list rather than null, so consumers can iterate it.
                _result.SensorFeatures = new SensorFeatureRequest { SensorIdentifier = parameter.SensorInfo.DeviceID, Features = new List<SensorFeatureValueRequest>() };
                await EndAsync(true);
            }
        }

        /// <summary>
        /// This family's callback uses OnStatusChanged, not OnJobStatusChanged.
        /// </summary>
        protected override void OnStatusChanged(Device device, string status) => Callback?.OnStatusChanged(status);

        protected override void OnEnd(Device device, bool isSuccessful, string message) => Callback?.OnJobEnd(isSuccessful, message, _result);
    }
}
