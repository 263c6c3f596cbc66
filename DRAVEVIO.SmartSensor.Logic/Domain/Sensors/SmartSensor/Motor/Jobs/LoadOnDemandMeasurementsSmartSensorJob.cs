/*
 * Runs an on-demand measurement on a motor smart sensor. After begin and authenticate, it reads
 * the sensor's nameplate and sends it back in a trend-on-demand request, then keeps the returned
 * trend. OnEnd wraps that single trend in a measurements response with an empty cumulative block
 * and the asset's stored firmware version. This lets the shared measurements mapper build the
 * MeasurementData.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadOnDemandMeasurement;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Jobs
{
    public class LoadOnDemandMeasurementsSmartSensorJob : SdkJobSmartSensorMotorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly MeasurementsMapperSmartSensor _measurementsMapper;
        /// <summary>
        /// Set in ExecuteJobAsync and read in OnEnd to decide whether a result exists.
        /// </summary>
        private SmartSensorTrend _trendData;

        public LoadOnDemandMeasurementsSmartSensorJob(ILocalization localization, IPopupManager popup, MeasurementsMapperSmartSensor measurementsMapper) : base(localization, popup)
        {
            _measurementsMapper = measurementsMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var nameplate = await ReadNameplateAsync();

                    // Without a nameplate the on-demand request is never sent.
                    if (nameplate != null)
                    {
                        var request = new SmartSensorTrendOnDemandRequest
                        {
                            Nameplate = nameplate
                        };
                        _trendData = await ReadOnDemandMeasurementAsync(request);

                        if (_trendData != null)
                        {
                            await EndAsync(true);
                        }
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Stays null when no trend was read, so the callback receives no result.
            Result res = null;
            if (_trendData != null)
            {
                // The response built here holds exactly one trend and default cumulative data.
                res = new Result
                {
                    MeasurementData = _measurementsMapper.Map(Parameter.Asset, new SmartSensorMeasurementsResponse
                    {
                        Cumulative = new SmartSensorCumulative(),
                        Trends = new List<SmartSensorTrend>
                        {
                            _trendData
                        },
                        FirmwareVersion = Parameter.Asset.FirmwareVersion,
                    })
                };
            }
            // This callback takes the result before the message, unlike the other jobs' end
            // callbacks.
            Callback?.OnJobEnd(isSuccessful, res, message);
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }
    }
}
