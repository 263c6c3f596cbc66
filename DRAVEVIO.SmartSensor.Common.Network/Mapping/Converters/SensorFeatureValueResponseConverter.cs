/*
 * Converts sensor feature value DTOs, plain or extended, into request and response models. Shared
 * fields are copied directly. A feature value that arrives as a JSON token is deserialized into
 * the DTO type registered for its feature key and then passed through DtoMapper. Any other
 * non-null value is passed on as is, and a null value leaves FeatureValue unset. The extended
 * conversion also carries the user ID as a string, the user name and the sensor identifier.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.DataTransferObjects.Sensor.Feature.PowerSavingConfiguration;
using DRAVEVIO.DataTransferObjects.Sensor.Feature.RawDataCollectionParameters;
using DRAVEVIO.DataTransferObjects.Sensor.Feature.RSSIValue;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using AutoMapper;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using SensorFeatureValueRequest = DRAVEVIO.SmartSensor.Common.DataModels.Requests.SensorFeatureValueRequest;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    public class SensorFeatureValueResponseConverter: ITypeConverter<SensorFeatureValueResponseDTO, SensorFeatureValueRequest>,
                                                      ITypeConverter<SensorFeatureValueResponseDTO, SensorFeatureValueResponse>,
                                                      ITypeConverter<SensorFeatureValueExtendedResponseDTO, SensorFeatureValueResponse>
    {
        public SensorFeatureValueRequest Convert(SensorFeatureValueResponseDTO source, SensorFeatureValueRequest destination, ResolutionContext context)
        {
            var request = new DataModels.Requests.SensorFeatureValueRequest
                          {
                              FeatureKey = source.featureKey,
                              TimeStamp = source.timeStamp,
                              IsVisible = source.isVisible,
                              FeatureName = source.featureName,
                              FeatureKeySequenceNo = source.featureKeySequenceNo
                          };

            // A JToken is, for example, a JObject for "PowerSavingConfiguration" that becomes a
            // PowerSavingConfigurationModel before mapping; values already materialized as other
            // objects are assigned unchanged.
            if (source.featureValue != null)
            {
                if (source.featureValue is JToken jToken)
                    request.FeatureValue = GetFeatureValue(jToken, source.featureKey); 
                else
                    request.FeatureValue = source.featureValue;
            }

            return request;
        }

        public SensorFeatureValueResponse Convert(SensorFeatureValueResponseDTO source, SensorFeatureValueResponse destination, ResolutionContext context)
        {
            var response = new DataModels.Responses.SensorFeatureValueResponse
                           {
                               FeatureKey = source.featureKey,
                               TimeStamp = source.timeStamp,
                               IsVisible = source.isVisible,
                               FeatureName = source.featureName,
                               FeatureKeySequenceNo = source.featureKeySequenceNo
                           };

            // Same value handling as the request conversion, written as a conditional expression.
            if (source.featureValue != null)        
                response.FeatureValue = source.featureValue is JToken jToken ? GetFeatureValue(jToken, source.featureKey) : source.featureValue;

            return response;
        }

        public SensorFeatureValueResponse Convert(SensorFeatureValueExtendedResponseDTO source, SensorFeatureValueResponse destination, ResolutionContext context)
        {
            // userID is stored as its string form in the response.
            var response = new DataModels.Responses.SensorFeatureValueResponse
            {
                FeatureKey = source.featureKey,
                TimeStamp = source.timeStamp,
                IsVisible = source.isVisible,
                FeatureName = source.featureName,
                FeatureKeySequenceNo = source.featureKeySequenceNo,
                UserId = source.userID.ToString(),
                UserName = source.userName,
                SensorIdentifier = source.sensorIdentifier
            };

            if (source.featureValue != null)
                response.FeatureValue = source.featureValue is JToken jToken ? GetFeatureValue(jToken, source.featureKey) : source.featureValue;

            return response;
        }

        /// <summary>
        /// Returns null for a null or unregistered feature key, and also when deserialization or
        /// mapping throws, so a malformed value becomes a null FeatureValue rather than an error.
        /// </summary>
        private object GetFeatureValue(JToken featureValueToken, string featureKey)
        {
            if (featureKey != null && FeatureValueDtoDictionary.ContainsKey(featureKey))
            {
                try
                {
                    var targetDtoType = FeatureValueDtoDictionary[featureKey];
                    var dtoValue = featureValueToken.ToObject(targetDtoType);
                    return DtoMapper.Map(dtoValue);
                }
                catch (Exception)
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// A new dictionary is built on every access, and key lookup is case-sensitive. A JSON
        /// value whose key is not listed here maps to null. BLEConnectionImprove deserializes into
        /// a dictionary keyed by BLEConnectionImproveFields.
        /// </summary>
        private static IDictionary<string, Type> FeatureValueDtoDictionary => new Dictionary<string, System.Type>
        {
            { "PowerSavingConfiguration", typeof(PowerSavingConfigurationModel) },
            { "BLEConnectionImprove", typeof(Dictionary<BLEConnectionImproveFields, int>) },
            { "SensorRSSIValue", typeof(SensorRSSIValueModel) },
            { "RawDataCollectionParameters", typeof(RawDataCollectionParameterModel) }
        };
    }
}
