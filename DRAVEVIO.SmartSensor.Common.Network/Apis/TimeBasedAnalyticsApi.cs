/*
 * Sends raw-data time-based KPI values to the server as a syncable call. PostRawData maps the app
 * request and the RawData KPI type to their DTO forms and posts them as a one-item list. It pairs
 * that work with a ChangeLog recording an Insert of a TimeBasedKPI entity keyed by the asset's
 * unique ID. The nested profile declares the AutoMapper maps that those Map calls need, including
 * the KPI type enum.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Sensor.Feature.RawDataCollectionParameters;
using DRAVEVIO.DataTransferObjects.TimeBasedAnalytics;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Service;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using AutoMapper;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class TimeBasedAnalyticsApi : BaseApi<ITimeBasedAnalyticsApi>
    {
        #region Methods

        public static IApiCall<bool> PostRawData(TimeBasedKPIRequest request)
        {
            return CreateSyncableApiCall(
                async () =>
                {
                    var typeDTO = Map<DataTransferObjects.Enumerations.TimeBasedKPIType>(Common.DataModels.Enums.TimeBasedKPIType.RawData);
                    var requestDTO = Map<TimeBasedKPIRequestDTO>(request);

                    // The endpoint takes a list, so the single request is wrapped in a one-element
                    // list.
                    await Api.PostTimeBasedKPIAsync(typeDTO, new List<TimeBasedKPIRequestDTO>() { requestDTO });

                    // True is only reached after the post completes without throwing.
                    return true;
                },
                new ChangeLog()
                {
                    Method = ChangeMethod.Insert,
                    Type = EntityType.TimeBasedKPI,
                    EntityId = request.AssetUniqueID
                },
                preventSync: request.AssetID == default(int));
        }

        #endregion

        protected override Profile ProvideMapProfile()
        {
            return new TimeBasedAnalyticsApiProfile();
        }
    }

    internal class TimeBasedAnalyticsApiProfile : Profile
    {
        public TimeBasedAnalyticsApiProfile()
        {
            CreateMap<TimeBasedKPIRequest, TimeBasedKPIRequestDTO>();

            CreateMap<TimeBasedKPIValueRequest, TimeBasedKPIValueRequestDTO>();

            // Lets PostRawData turn the app-side KPI type into the DTO type before sending.
            CreateMap<Common.DataModels.Enums.TimeBasedKPIType, DataTransferObjects.Enumerations.TimeBasedKPIType>();

            CreateMap<RawDataCollectionRequestsModel, RawDataCollectionParameterModel>();

            CreateMap<RawDataCollectionParametersModel, RawDataParameterModel>();
        }
    }
}
