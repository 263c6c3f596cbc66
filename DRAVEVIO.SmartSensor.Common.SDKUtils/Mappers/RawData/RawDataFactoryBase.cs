using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData
{
    /// <summary>
    /// Builds the status and value requests reported after a raw data collection.
    /// </summary>
    public class RawDataFactoryBase : FeatureFactoryBase
    {
        public class RawDataResult
        {
            public SensorFeatureRequest RawDataStatus { get; set; }
            public TimeBasedKPIRequest RawDataValue { get; set; }
        }

        public RawDataResult BuildRawDataResult(AssetSensorResponse asset, bool isSuccessful, bool connectionError, byte[] bytes,
            RawDataCollectionRequestsModel requests, OnDemandCollectionStatus failStatus = OnDemandCollectionStatus.InternalError)
        {
            if (asset == null) return null;

            // A successful call that returned no bytes counts as not collected.
            var isCollected = isSuccessful && bytes != null;
            // A connection error overrides failStatus. The status is passed on even when
            // collection succeeded.
            var status = connectionError ? OnDemandCollectionStatus.ConnectionFailed : failStatus;

            // RawDataValue is null unless the data was collected.
            return new RawDataResult
            {
                RawDataStatus = BuildRawDataStatusRequest(asset, isCollected, status),
                RawDataValue = isCollected ? BuildRawDataValueRequest(asset, bytes, requests) : null
            };
        }

        /// <summary>
        /// asset and bytes must not be null; Convert.ToBase64String throws on null bytes. Example:
        /// 3 bytes encode to 4 Base64 characters.
        /// </summary>
        public TimeBasedKPIRequest BuildRawDataValueRequest(AssetSensorResponse asset, byte[] bytes, RawDataCollectionRequestsModel requests = null)
        {
            return new TimeBasedKPIRequest
            {
                AssetID = asset.AssetID,
                AssetUniqueID = asset.UniqueID,
                Values = new List<TimeBasedKPIValueRequest>
                {
                    new TimeBasedKPIValueRequest
                    {
                        // Key is the enum member name. CreatedOn records when this request is
                        // built, not when the bytes were read.
                        Key = TimeBasedKPIType.RawData.ToString(),
                        CreatedOn = DateTime.UtcNow,
                        Value = Convert.ToBase64String(bytes),
                        Parameters = requests
                    }
                }
            };
        }
    }
}
