/*
 * Wraps measurement service calls as IApiCall objects, mapping between app models and measurement
 * DTOs through MeasurementApiProfile. Read methods use CreateApiCall and map the service result.
 * The two post methods use CreateSyncableApiCall, passing a ChangeLog entry for an added
 * measurement keyed by the asset's unique id alongside the delegate. Date ranges are sent to the
 * service as round-trip formatted strings.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using MeasurementTypeDTO = DRAVEVIO.DataTransferObjects.Measurement.MeasurementTypeDTO;
using MeasurementUnitDTO = DRAVEVIO.DataTransferObjects.Measurement.MeasurementUnitDTO;
using MeasurementValueResponseDTO = DRAVEVIO.DataTransferObjects.Measurement.MeasurementValueResponseDTO;
using MeasurementsResponseDTO = DRAVEVIO.DataTransferObjects.Measurement.MeasurementsResponseDTO;
using MeasurementRequestDTO = DRAVEVIO.DataTransferObjects.Measurement.MeasurementRequestDTO;
using ChangeLog = DRAVEVIO.SmartSensor.Common.DataModels.Models.ChangeLog;


namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class MeasurementApi : BaseApi<IMeasurementApi>
    {
        /// <summary>
        /// Get the user measurement units.
        /// </summary>
        public static IApiCall<List<MeasurementUnitGroupResponse>> GetUserMeasurementUnits()
        {
            return CreateApiCall(async () =>
            {
                var responseDto = await Api.GetUserMeasurementUnitsAsync();
                return Map<List<MeasurementUnitGroupResponse>>(responseDto);
            });
        }

        public static IApiCall<bool> PostMeasurementData(MeasurementData request)
        {
            // Besides the delegate, this passes a ChangeLog for an added Measurement keyed by
            // request.AssetUniqueID, the flag true, and a second flag that is true only when
            // request.AssetID is 0.
            return CreateSyncableApiCall(async () =>
            {
                MeasurementAddRequestDTO requestDto = Map<MeasurementAddRequestDTO>(request);
                await Api.PostMeasurementDataAsync(requestDto);
                return true;
            }, new ChangeLog { Method = ChangeMethod.Added, Type = EntityType.Measurement, EntityId = request.AssetUniqueID}, 
            true,
            request.AssetID == 0);
        }

        public static IApiCall<List<MeasurementsResponse>> GetMeasurementsValue(int assetId, string measurementTypes, DateTime from, DateTime to)
        {
            return CreateApiCall(async () =>
            {
                // Both dates go out in the "o" round-trip format, which keeps fractional seconds
                // and marks UTC or an offset according to each DateTime's Kind.
                var responseDto = await Api.GetMeasurementsValueAsync(assetId, measurementTypes, from.ToString("o"), to.ToString("o"));
                return Map<List<MeasurementsResponse>>(responseDto);
            });
        }

        public static IApiCall<bool> PostMeasurementDataLoad(MeasurementData request)
        {
            // Same call shape as PostMeasurementData but with the data-load endpoint and the
            // second argument false; the ChangeLog and the AssetID check are identical.
            return CreateSyncableApiCall(async () =>
            {
                MeasurementAddRequestDTO requestDto = Map<MeasurementAddRequestDTO>(request);
                await Api.PostMeasurementDataLoadAsync(requestDto);
                return true;
            }, new ChangeLog { Method = ChangeMethod.Added, Type = EntityType.Measurement, EntityId = request.AssetUniqueID},
            false,
            request.AssetID == 0);
        }

        public static IApiCall<double> GetMeasurementAverage(int assetID, AssetTypeId assetTypeID,
            string measurementTypeCode, DateTime? from, DateTime? to)
        {
            return CreateApiCall(async () =>
            {
                // Null from or to values become null strings through the conditional access, so an
                // open-ended range reaches the service without a date.
                var responseValue = await
                    Api.GetMeasurementAverageAsync(assetID, (int)assetTypeID, measurementTypeCode, from?.ToString("o"), to?.ToString("o"));
                // A null service value becomes 0, so a missing average reads as 0.0 rather than
                // throwing.
                return System.Convert.ToDouble(responseValue ?? 0);
            });
        }

        protected override Profile ProvideMapProfile()
        {
            return new MeasurementApiProfile();
        }
    }

    internal class MeasurementApiProfile : Profile
    {
        public MeasurementApiProfile()
        {
            // The group id and name are pulled from the nested measurementUnitGroup object; the
            // other members map by matching name.
            CreateMap<MeasurementUnitGroupResponseDTO, MeasurementUnitGroupResponse>()
                .ForMember(p => p.MeasurementUnitGroupID, p => p.MapFrom(s => s.measurementUnitGroup.measurementUnitGroupID))
                .ForMember(p => p.MeasurementUnitGroupName, p => p.MapFrom(s => s.measurementUnitGroup.measurementUnitGroupName));
            CreateMap<MeasurementUnitResponseDTO, MeasurementUnitResponse>();
            CreateMap<DRAVEVIO.DataTransferObjects.Enumerations.MeasurementUnitStandard, MeasurementUnitStandard>();
            CreateMap<MeasurementValueResponseDTO, MeasurementValueResponse>();
            CreateMap<MeasurementsResponseDTO, MeasurementsResponse>();

            // These maps run in the request direction, model to DTO, for the Map call in the two
            // post methods.
            CreateMap<MeasurementData, MeasurementAddRequestDTO>();
            CreateMap<MeasurementDataField, MeasurementRequestDTO>();
            CreateMap<MeasurementTrendData, TrendMeasurementRequestDTO>();

        }
    }
}
