/*
 * Reads stored trend measurements from an Edwin sensor, resuming after the last index the app
 * already knows, and maps them into a Result. The callback receives that Result when the job ends.
 * ExecuteJobAsync connects, authenticates, builds the request and reads, with each step gating the
 * next. Only a non-null response is mapped and followed by EndAsync(true). The resume index comes
 * from the local measurement repository first and from the asset's own measurements second.
 * Self-test and on-demand events raised during the read go to the callback as they arrive, while
 * the mapped measurements are delivered in OnEnd.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class LoadMeasurementsEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        private readonly MeasurementDataRepository _measurementDataRepository;
        private readonly MeasurementsMapperEdwin _measurementsMapper;
        private readonly FeatureFactoryEdwin _featureFactory;
        /// <summary>
        /// Recreated at the start of every execution and filled by MapMeasurements; if a run stops
        /// before mapping, the Result passed on in OnEnd has neither measurement data nor firmware
        /// version set.
        /// </summary>
        private Result _result;

        public LoadMeasurementsEdwinJob(ILocalization localization, IPopupManager popup,
            MeasurementDataRepository measurementDataRepository, MeasurementsMapperEdwin measurementsMapper,
            FeatureFactoryEdwin featureFactory) : base(localization, popup)
        {
            _measurementDataRepository = measurementDataRepository;
            _measurementsMapper = measurementsMapper;
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback)
        {
            _result = new Result();

            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // The && short-circuits, so the asset is only checked for a pending self test
                    // when the parameter asks for one.
                    bool selfTestRequired = Parameter.SelfTestRequest && await SensorFeatureUtils.IsSelfTestRequiredAsync(parameter.Asset);

                    var request = new EdwinMeasurementRequest
                    { 
                        //request starting from last read trend
                        LastMeasurementId = await GetLastMeasurementIndexAsync(parameter.Asset),
                        LastMeasurementTimestamp = Parameter.LastMeasurementTimestamp,
                        IsSelfTestRequired = selfTestRequired,
                        MeasurementOnDemand = Parameter.MeasurementOnDemand
                    };

                    EdwinMeasurementResponse measurements = await ReadMeasurementsAsync(request);
                    // A null response ends the method without mapping and without EndAsync(true).
                    if (measurements != null) 
                    {
                        MapMeasurements(measurements);
                        await EndAsync(true);
                    }
                }
            }
        }

        /// <summary>
        /// Battery percentage, built from the brownout flag, is reported before the self-test
        /// feature and only for firmware at or above Ver3_2_8; older firmware gets only the
        /// self-test feature.
        /// </summary>
        public override void OnSelfTestComplete(EdwinSelfTestData selfTestData)
        {
            if (Parameter.SensorInfo.FirmwareVersion >= FirmwareVersions.Ver3_2_8)
            {
                var batteryFeature = _featureFactory.BuildBatteryPercentageFeature(Parameter.Asset, selfTestData.BrownoutOccured);
                Callback?.OnBatteryRead(batteryFeature);
            }
            
            var selfTestFeature = _featureFactory.BuildSelfTestFeature(Parameter.Asset, selfTestData);
            Callback?.OnSelfTestComplete(selfTestFeature);
        }

        public override void OnReadTrendOnDemandComplete(bool success)
        {
            Callback?.OnMeasurementOnDemandComplete(success);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnJobStatusChanged(status);
        }

        private void MapMeasurements(EdwinMeasurementResponse data)
        {
            _result.FirmwareVersion = data.FirmwareVersion;
            // The firmware version is always copied, but MeasurementData stays unset when the
            // response carries no trends.
            if (data.TrendList.Any())
            {
                _result.MeasurementData = _measurementsMapper.Map(Parameter.Asset, data);
            }
        }

        private async Task<uint> GetLastMeasurementIndexAsync(AssetExtendedResponse asset) 
        {
            //try get from local db
            const string indexType = "Index";
            // The latest locally stored measurement is preferred; its Index value and creation
            // time are taken together so the check below compares the index with the time it was
            // recorded.
            var storedTrendData = await _measurementDataRepository.GetLastMeasurementDataAsync(asset.UniqueID);
            string indexValue = storedTrendData?.TrendValues?.FirstOrDefault(t => t.MeasurementTypeCode.Equals(indexType))?.Value;
            DateTime? indexCreatedOn = storedTrendData?.MeasurementCreatedOn;

            // The asset is consulted only when the local store has no Index value, and then the
            // timestamp is switched to the asset's last measurement time so value and time still
            // belong together.
            if (string.IsNullOrEmpty(indexValue))
            {
                indexValue = asset.Measurements?.FirstOrDefault(m => m.MeasurementTypeCode.Equals(indexType))?.MeasurementValue;
                indexCreatedOn = asset.LastMeasurementTimeStamp;
            }

            // start trend reading from 0 if it is a new monitoring point or active measurement point has a different commissioning date (after table clear).
            bool validIndex = !string.IsNullOrEmpty(indexValue) &&
                indexCreatedOn != null && asset.Sensor.CommissioningDate != null &&
                indexCreatedOn >= asset.Sensor.CommissioningDate;

            // An index is used only if it exists, both dates are known and it was recorded on or
            // after the sensor's commissioning date; an index stored before a later commissioning
            // yields 0. A valid text goes through ParseUtils.ParseDouble and is cast to uint, so
            // "42" gives 42.
            return validIndex ? (uint)ParseUtils.ParseDouble(indexValue) : 0;
        }
    }
}
