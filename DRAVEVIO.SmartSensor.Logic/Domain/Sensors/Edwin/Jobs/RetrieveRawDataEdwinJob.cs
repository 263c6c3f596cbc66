/*
 * Reads the raw data block from a sensor and turns it into a raw data result for the callback.
 * ExecuteJobAsync opens the connection, authenticates and reads the bytes into _result, and ends
 * the job only when bytes arrive. SDK progress reports become whole-percent updates, and
 * disconnection, connection failure and timeout set _connectionError. OnEnd passes the bytes, the
 * success flag and that error flag to the raw data factory, which builds the status and value sent
 * to the callback.
 */
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData;
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using ICallback = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData.ICallback;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData.Parameter;
using Result = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData.Result;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    /// <summary>
    /// Job for Retrieve RAW data of a SmartSensor
    /// </summary>
    /// <seealso cref="ISdkJob, SdkJobEdwinBase" />
    /// <seealso cref="Contracts.Jobs.ISdkJob" />
    public class RetrieveRawDataEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        #region Private Properties

        /// <summary>
        /// Last percentage sent to the callback, used to drop repeated values.
        /// </summary>
        private int _lastProgress;
        private byte[] _result;
        /// <summary>
        /// Set by the connection failure overrides so the factory can tell a lost link from other
        /// failures. It is cleared at the start of each run.
        /// </summary>
        private bool _connectionError;
        
        /// <summary>
        /// Builds the final raw data outcome in OnEnd from the bytes and flags gathered during the
        /// run.
        /// </summary>
        private readonly RawDataFactoryBase _rawDataFactory;

        #endregion

        #region Constructor

        public RetrieveRawDataEdwinJob
        (ILocalization localization, IPopupManager popup, 
            RawDataFactoryBase rawDataFactory) : base(localization, popup)
        {
            _rawDataFactory = rawDataFactory;
        }

        #endregion

        #region Protected Methods

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _connectionError = false;

            if (!await BeginAsync(parameter.SensorInfo.DeviceID)) return;
            if (!await AuthenticateAsync()) return;

            _result = await ReadRawDataAsync();
            if (_result != null)
            {
                await EndAsync(true);
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        #endregion

        #region Public Methods
        
        /// <summary>
        /// The percentage is truncated toward zero, e.g. 37 of 200 gives 18.5 and reports 18. A
        /// value equal to the last one sent is not reported again.
        /// </summary>
        public override void OnRawDataProgress(int current, int total)
        {
            var progress = (int)(((double)current / total) * 100);
            if (progress != _lastProgress)
            {
                Callback?.OnReadRawDataProgress(progress);
                _lastProgress = progress;
            }
        }

        /// <summary>
        /// The flag is set before the base handling runs, so it is already in place if that
        /// handling ends the job.
        /// </summary>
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
            // Carries the requested results through, or null when the parameter has no request
            // parameters.
            var requestsModel = new RawDataCollectionRequestsModel { Results = Parameter.RequestParameters?.Results };

            // Parameter.Asset must be an AssetSensorResponse, because the direct cast throws
            // otherwise. _result is null when the read returned nothing.
            var outcome = _rawDataFactory.BuildRawDataResult((AssetSensorResponse)Parameter.Asset, isSuccessful,
                _connectionError, _result, requestsModel, (OnDemandCollectionStatus)999);

            // A null outcome from the factory reaches the callback as a null result.
            Callback?.OnJobEnd(isSuccessful, message, outcome == null ? null : new Result { RawDataStatus = outcome.RawDataStatus, RawDataValue = outcome.RawDataValue });
        }
        #endregion
    }
}
