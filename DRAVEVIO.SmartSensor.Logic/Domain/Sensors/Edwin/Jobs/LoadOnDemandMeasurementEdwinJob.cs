/*
 * Triggers a single on-demand trend reading on an Edwin sensor and, once the job ends, maps that
 * one trend into a Result for the callback. ExecuteJobAsync connects, authenticates and requests
 * the current trend using the sensor's firmware version, keeping the returned trend in a field.
 * Only a non-null trend leads to EndAsync(true). Mapping happens in OnEnd, which reuses the batch
 * measurement mapper by wrapping the trend in a one-item response.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadOnDemandMeasurement;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class LoadOnDemandMeasurementEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        private readonly MeasurementsMapperEdwin _measurementsMapper;
        /// <summary>
        /// Written by ExecuteJobAsync and read by OnEnd; it is the only link between the read and
        /// the mapped result.
        /// </summary>
        private EdwinTrend _trendData;

        public LoadOnDemandMeasurementEdwinJob(ILocalization localization, IPopupManager popup,
            MeasurementsMapperEdwin measurementsMapper) : base(localization, popup)
        {
            _measurementsMapper = measurementsMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var request = new EdwinTrendCurrentRequest
                    {
                        FirmwareVersion = Parameter.SensorInfo.FirmwareVersion
                    };

                    _trendData = await ReadTrendOnDemandAsync(request);
                    if (_trendData != null)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Result result = null;
            // Without a trend the callback receives a null Result rather than an empty one.
            if (_trendData != null)
            {
                // The wrapper's firmware version is taken from the asset, not from the sensor info
                // used to build the request.
                result = new Result
                {
                    MeasurementData = _measurementsMapper.Map(Parameter.Asset, new EdwinMeasurementResponse
                    {
                        TrendList = new List<EdwinTrend> { _trendData },
                        FirmwareVersion = Parameter.Asset.FirmwareVersion
                    })
                };
            }

            Callback?.OnJobEnd(isSuccessful, result, message);
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }
    }
}
