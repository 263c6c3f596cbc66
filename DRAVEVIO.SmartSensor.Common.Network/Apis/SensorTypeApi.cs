using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Service;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    /// <summary>
    ///     API interface implementation.
    ///     The ApiCalls return a Network Task containing the ApiResult.
    ///     ApiResult contain either data or network error.
    /// </summary>
    public class SensorTypeApi : BaseApi<ISensorTypeApi>
    {
        /// <summary>
        /// Gets the sensor types.
        /// </summary>
        /// <returns></returns>
        public static IApiCall<List<SensorTypeResponse>> GetSensorTypes()
        {
            // The method name is passed with the call so the call can be identified by name.
            return CreateApiCall(async () =>
            {
                var responseDto = await Api.GetSensorTypesAsync();
                // Uses this class's own profile, not SensorApiProfile, so the element DTO must
                // have a map in SensorTypeApiProfile.
                return Map<List<SensorTypeResponse>>(responseDto);
            }, nameof(GetSensorTypes));
        }

        /// <inheritdoc />
        protected override Profile ProvideMapProfile()
        {
            // Only the maps declared in SensorTypeApiProfile are available to Map in this class.
            return new SensorTypeApiProfile();
        }
    }
}
