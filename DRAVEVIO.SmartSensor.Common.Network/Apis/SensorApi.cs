using System;
using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Service;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Utils;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    /// <summary>
    /// Used to interact with sensors via the cloud.
    /// </summary>
    public class SensorApi : BaseApi<ISensorApi>
    {
        /// <summary>
        /// Sets features on a sensor.
        /// </summary>
        /// <param name="request"> The request to set the sensor features.</param>
        /// <returns> true on successful execution.</returns>
        public static IApiCall<bool> PostSensorFeatures(SensorFeatureRequest request)
        {
            // The change log is built when this method is called, not when the delegate runs. So
            // request must not be null: its SensorIdentifier is read straight away, while the Map
            // of the request happens later.
            return CreateSyncableApiCall(async () => 
            {
                var requestDto = Map<SensorFeatureRequestDTO>(request);
                // A failed post surfaces through the awaited call rather than as false. This
                // delegate only ever returns true.
                await Api.PostSensorFeaturesAsync(requestDto);
                return true;
            }, new ChangeLog { Method = ChangeMethod.Add, Type = EntityType.SensorFeature, EntityId = request.SensorIdentifier });
        }

        /// <summary>
        /// Get the most recent sensor feature values.
        /// </summary>
        /// <param name="sensorID"> The id of the sensor.</param>
        /// <param name="sensorType"> The sensor type.</param>
        /// <param name="featureTypes"> The list of feature types.</param>
        /// <param name="isComplexObject"> The complex object to set. </param>
        /// <returns> A list with feature values.</returns>
        public static IApiCall<List<SensorFeatureValueResponse>> GetSensorFeaturesValue(string sensorID, SensorType sensorType, string featureTypes, bool isComplexObject)
        {
            return CreateApiCall(async () =>
            {
                // The enum is sent as its numeric value, matching the int sensorTypeID parameters
                // used by the other calls.
                var responseDto = await Api.GetSensorFeatureValueAsync(sensorID, (int)sensorType, featureTypes, isComplexObject);
                return Map<List<SensorFeatureValueResponse>>(responseDto);
            });
        }

        /// <summary>
        /// Gets the details of a sensor.
        /// </summary>
        /// <param name="sensorID"> The id of the sensor.</param>
        /// <param name="sensorType"> The type of sensor.</param>
        /// <param name="assetSerialNumber"> The serial number of the asset. This can be
        /// null if the sensor is not mounted.</param>
        /// <returns> A sensor on successful execution.</returns>
        public static IApiCall<SensorResponse> GetSensor(string sensorID, SensorType sensorType, string assetSerialNumber = null)
        {
            return CreateApiCall(async () =>
            {
                // assetSerialNumber is passed through as is, including null for an unmounted
                // sensor.
                var responseDto = await Api.GetSensorAsync(sensorID, (int)sensorType, assetSerialNumber);
                return Map<SensorResponse>(responseDto);
            });
        }


        /// <summary>
        /// Sends a request to the cloud to get details of the sensor subscription based on the sensor activation code and sensor ID.
        /// </summary>
        /// <param name="activationCode"> Unique Activation Code.</param>
        /// <param name="sensorID"> The sensor identification Number.</param>
        /// <returns> A response with details on success.</returns>
        public static IApiCall<SensorSubscriptionDetailsResponse> PostSensorSubscription(string activationCode, string sensorID)
        {
            return CreateApiCall(async () =>
            {
                var responseDto = await Api.PostSensorSubscriptionAsync(activationCode, sensorID);
                return Map<SensorSubscriptionDetailsResponse>(responseDto);
            });
        }

        /// <summary>
        /// Sends a new Authentication ID to the sensor.
        /// </summary>
        /// <param name="sensorIdentifier"> The id of the sensor.</param>
        /// <param name="sensorTypeID"> The type of the sensor.
        /// The type is sent as a numeric value rather than
        /// utilising the enum as two different projects are referencing the enums in question
        /// which cause them to have two different hash codes on the server side.
        /// </param>
        /// <param name="authenticationID"> The new Authentication ID.</param>
        /// <returns> true on successful execution.</returns>
        public static IApiCall<bool> PostSensorAID(string sensorIdentifier, int sensorTypeID, string authenticationID)
        {
            return CreateSyncableApiCall(async () =>
            {
                // The sensor type id goes into the encryption as well as the route. The same
                // sensorTypeID value is used for both.
                var requestDto = Map<ValueRequestDTO>(new ValueRequest { Value = EncryptionUtils.EncryptAuthenticationId(sensorTypeID, authenticationID) });
                await Api.PostSensorAuthenticationIDAsync(sensorIdentifier, sensorTypeID, requestDto);
                // The change log is keyed by sensorIdentifier with
                // EntityType.SensorAuthenticationID. It records an Update, not an Add.
                return true;
            }, new ChangeLog { Method = ChangeMethod.Update, Type = EntityType.SensorAuthenticationID, EntityId = sensorIdentifier }, removePendingPasskeyChangeLog: true);
        }

        /// <summary>
        /// Gets a sensors PassKey.
        /// </summary>
        /// <param name="sensorID"> The sensor ID.</param>
        /// <param name="sensorTypeID"> The sensor Type. 
        /// The type is sent as a numeric value rather than
        /// utilising the enum as two different projects are referencing the enums in question
        /// which cause them to have two different hash codes on the server side.
        /// </param>
        /// <returns> The sensors PassKey on successful execution.</returns>
        public static IApiCall<string> GetSensorPassKey(string sensorID, int sensorTypeID)
        {
            return CreateApiCall(async () =>
            {
                var passkey =  await Api.GetSensorPassKeyAsync(sensorID, sensorTypeID);
                // The passkey can come back wrapped in double quotes, as a JSON string body would
                // be. Trim strips only leading and trailing quote characters, so "\"abc\"" becomes
                // "abc" and inner quotes stay. A null response stays null and is handed to
                // DecryptPasskey unchanged.
                passkey = passkey?.Trim('\"');
                return EncryptionUtils.DecryptPasskey(passkey);
            });
        }

        /// <summary>
        /// Restores an existing Authentication Passkey to the sensor.
        /// </summary>
        /// <param name="sensorIdentifier"> The id of the sensor.</param>
        /// <param name="sensorTypeID"> The new type of the sensor.
        /// The type is sent as a numeric value rather than
        /// utilising the enum as two different projects are referencing the enums in question
        /// which cause them to have two different hash codes on the server side.
        /// </param>
        /// <param name="passKey"> Existing passKey to be restored to the sensor.</param>
        /// <returns> true on successful execution.</returns>
        public static IApiCall<bool> RestoreSensorPassKey(string sensorIdentifier, int sensorTypeID, string passKey)
        {
            // This object becomes the change log Parameter. It holds the passkey as given,
            // unencrypted, with the device id and sensor type. The request body sent below carries
            // only the encrypted value.
            var information = new SensorInformation
            {
                AuthenticationPassKey = passKey,
                DeviceID = sensorIdentifier,
                SensorTypeKey = SensorTypeKey.New((SensorType)sensorTypeID, AssetTypeId.PLACE_HOLDER)
            };

            // Unlike PostSensorPassKey, this upload is syncable, records an Update change log and
            // is flagged for background sync. It also clears a pending passkey change log, as
            // PostSensorAID does.
            return CreateSyncableApiCall(async () =>
            {
                var requestDto = Map<ValueRequestDTO>(new ValueRequest { Value = EncryptionUtils.EncryptPasskey(passKey) });
                await Api.PostSensorPassKeyAsync(sensorIdentifier, sensorTypeID, requestDto);
                return true;
            }, new ChangeLog { Method = ChangeMethod.Update, Type = EntityType.SensorPassKey, EntityId = sensorIdentifier, Parameter = information }, removePendingPasskeyChangeLog: true, isBackgroundSync: true);
        }

        /// <summary>
        /// Restores an existing Authentication Passkey to the sensor.
        /// </summary>
        /// <param name="sensorIdentifier"> The id of the sensor.</param>
        /// <param name="sensorTypeID"> The new type of the sensor.
        /// The type is sent as a numeric value rather than
        /// utilising the enum as two different projects are referencing the enums in question
        /// which cause them to have two different hash codes on the server side.
        /// </param>
        /// <param name="passKey"> Existing passKey to be restored to the sensor.</param>
        /// <returns> true on successful execution.</returns>
        public static IApiCall<bool> PostSensorPassKey(string sensorIdentifier, int sensorTypeID, string passKey)
        {
            // This posts to the same endpoint with the same encryption as RestoreSensorPassKey. It
            // goes through CreateApiCall, so no change log is recorded and nothing is queued for
            // sync.
            return CreateApiCall(async () =>
            {
                var requestDto = Map<ValueRequestDTO>(new ValueRequest { Value = EncryptionUtils.EncryptPasskey(passKey) });
                await Api.PostSensorPassKeyAsync(sensorIdentifier, sensorTypeID, requestDto);
                return true;
            });
        }

        /// <summary>
        /// Gets sensor identifier with maintenance schedule from Azure.
        /// </summary>
        /// <param name="request"> Sensor Identifier with Maintenance Schedule request.</param>
        /// <returns> Sensor identifier with next maintenance schedule date and time.</returns>
        public static IApiCall<IEnumerable<MaintenanceScheduleResponse>[]> GetMaintenanceSchedule(MaintenanceScheduleRequest request)
        {
            return CreateApiCall(async () =>
            {
                // request is first dereferenced here, inside the delegate, so a null request fails
                // only when the call runs. SensorLists is mapped to an array of DTOs before the
                // call.
                var response = await Api.GetSensorMaintenanceScheduleAsync(request.StartTime, request.EndTime, Map<SensorListRequestDTO[]>(request.SensorLists));
                return Map<IEnumerable<MaintenanceScheduleResponse>[]>(response);
            });
        }

        /// <summary>
        /// Updates firmware version with app version since both have the same value.
        /// </summary>
        /// <param name="sensorId"> The sensor identifier.</param>
        /// <param name="sensorTypeID"> Sensor type id.</param>
        /// <param name="firmwareVersion"> The current Firmware version on the sensor.</param>
        /// <returns> The sensor firmware related information.</returns>
        public static IApiCall<FirmwareUpdateResponse> PutSensorFirmware(string sensorId, int sensorTypeID, string firmwareVersion)
        {
            return CreateApiCall(async () =>
            {
                var response = await Api.PutSensorFirmwareAsync(sensorId, sensorTypeID, firmwareVersion);
                return Map<FirmwareUpdateResponse>(response);
            });
        }

        /// <summary>
        /// Get the most recent sensor feature values.
        /// </summary>
        /// <param name="sensorType"> The sensor type.</param>
        /// <param name="featureTypes"> The list of feature types.</param>
        /// <param name="sensorIdentifiers"> The list of sensor IDs.</param>
        /// <param name="isComplexObject"> The complex object to set. </param>
        /// <returns> A list with feature values.</returns>
        public static IApiCall<List<SensorFeatureValueResponse>> GetSensorFeaturesValueList(SensorType sensorType, string featureTypes, List<string> sensorIdentifiers, bool isComplexObject)
        {
            return CreateApiCall(async () =>
            {
                // sensorIdentifiers is passed through unchanged. There is no check for an empty or
                // null list.
                var responseDto = await Api.GetSensorFeatureValueListAsync((int)sensorType, featureTypes, sensorIdentifiers, isComplexObject);
                return Map<List<SensorFeatureValueResponse>>(responseDto);
            });
        }

        /// <summary>
        /// Gets the mapper profile.
        /// </summary>
        /// <returns> The profile.</returns>
        protected override Profile ProvideMapProfile()
        {
            // AutoMapper needs a configured map for each source and destination pair. Every type
            // pair used with Map in this class must be covered by this profile.
            return new SensorApiProfile();
        }
    }
}
