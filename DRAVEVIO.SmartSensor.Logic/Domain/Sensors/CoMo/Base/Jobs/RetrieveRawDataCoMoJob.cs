/*
 * Downloads raw measurement data from a sensor. The caller's request parameters are mapped into
 * the SDK's request and read after connecting and authenticating, and the job ends with
 * EndAsync(true) when data came back. Progress is reported in whole percent, and only when it
 * changes. Connection problems are remembered in a flag, and an invalid-request error ends the job
 * with a message. OnEnd uses the raw data factory to turn the read result, that flag and the
 * original request results into a Result.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData;
using Device = DRAVEVIO.Connectivity.SDK.Core.Model.Device;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class RetrieveRawDataCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        private readonly RawDataFactoryBase _rawDataFactory;
        private readonly RawDataRequestMapperCoMo _rawDataRequestMapper;
        private CoMoRawData _result;
        /// <summary>
        /// Set by any disconnect, connection failure or connection timeout, and passed to
        /// BuildRawDataResult in OnEnd.
        /// </summary>
        private bool _connectionError;
        private int _lastProgress;

        public RetrieveRawDataCoMoJob(ILocalization localization, IPopupManager popup, RawDataFactoryBase rawDataFactory,
            RawDataRequestMapperCoMo rawDataRequestMapper)
            : base(localization, popup)
        {
            _rawDataFactory = rawDataFactory;
            _rawDataRequestMapper = rawDataRequestMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            var isSuccessful = await BeginAsync(parameter.SensorInfo.DeviceID);
            if (isSuccessful)
            {
                isSuccessful = await AuthenticateAsync();
                if (isSuccessful)
                {
                    var request = _rawDataRequestMapper.Map(parameter.RequestParameters);
                    _result = await ReadRawDataAsync(request);
                    if (_result != null)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        /// <summary>
        /// Invalid request parameters get a localized error message, and the job then ends as
        /// failed; every other error type goes to the base handling. Because the method is async
        /// void, the caller gets control back before the message and EndAsync complete.
        /// </summary>
        public override async void OnError(CoMoError error)
        {
            if (error.Type == CoMoErrorType.InvalidRequestParameters)
            {
                await ShowMessageAsync(Localization.GetString("Text_Error"),
                    Localization.GetString("Error_InvalidRequestParameters"));
                await EndAsync(false);
            }
            else
            {
                base.OnError(error);
            }
        }

        public override void OnRawDataProgress(int current, int total)
        {
            // Example: current 3 of total 8 gives 0.375 × 100 = 37.5, which is truncated to 37.
            // Later chunks that still come to 37 send nothing.
            var progress = (int) (((double) current / total) * 100);
            if (progress != _lastProgress)
            {
                Callback?.OnReadRawDataProgress(progress);
                _lastProgress = progress;
            }
            
        }

        public override void OnDeviceDisconnected(Device device)
        {
            _connectionError = true;
            base.OnDeviceDisconnected(device);
        }

        public override void OnDeviceConnectionFailed(Device device)
        {
            _connectionError = true;
            base.OnDeviceConnectionFailed(device);
        }

        protected override void OnConnectionTimeout()
        {
            _connectionError = true;
            base.OnConnectionTimeout();
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // The request the sensor reported back is mapped to the app's model, and the results
            // list from the caller's own request is copied onto it.
            var requestsModel = _rawDataRequestMapper.Map(_result?.RequestParameters);
            if (requestsModel != null)
                requestsModel.Results = Parameter.RequestParameters?.Results;

            var rawDataResult = _rawDataFactory.BuildRawDataResult(Parameter.Asset, isSuccessful, _connectionError, _result?.Bytes, requestsModel);

            // When the factory returns null, the callback receives a null Result.
            Callback?.OnJobEnd(isSuccessful, message,
                rawDataResult != null
                    ? new Result
                    {
                        RawDataStatus = rawDataResult.RawDataStatus,
                        RawDataValue = rawDataResult.RawDataValue
                    }
                    : null);
        }
    }
}
