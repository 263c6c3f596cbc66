using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Service.Helpers;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis.Service
{
    /// <summary>
    /// Sensor APIs
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface ISensorApi
    {
        [Post("/Sensor/Feature")]
        Task PostSensorFeaturesAsync([Body] SensorFeatureRequestDTO request);

        /// <summary>
        /// Refit sends parameters that are not in the route template, such as sensorTypeID and
        /// featureTypes, as query string values.
        /// </summary>
        [Get("/Sensor/{sensorID}/Feature")]
        Task<List<SensorFeatureValueResponseDTO>> GetSensorFeatureValueAsync(string sensorID, int sensorTypeID, string featureTypes, bool isComplexObject);

        /// <summary>
        /// This is a POST because the list of sensor identifiers travels in the body; the other
        /// arguments go in the query string.
        /// </summary>
        [Post("/Sensor/Feature/List")]
        Task<List<SensorFeatureValueExtendedResponseDTO>> GetSensorFeatureValueListAsync(int sensorTypeID, string featureTypes, [Body] List<string> sensorIdentifiers, bool isComplexObject);

        [Get("/Sensor/{sensorID}")]
        Task<SensorDetailResponseDTO> GetSensorAsync(string sensorID, int sensorTypeID, string assetSerialNumber);

        /// <summary>
        /// activationCode goes in the query string.
        /// </summary>
        [Post("/Sensor/{sensorID}/Subscription")]
        Task<SensorActiveSubscriptionResponseDTO> PostSensorSubscriptionAsync(string activationCode, string sensorID);

        [Post("/Sensor/{sensorID}/AuthenticationID")]
        Task PostSensorAuthenticationIDAsync(string sensorID, int sensorTypeID, [Body] ValueRequestDTO request);

        /// <summary>
        /// Pass key content is kept out of the logs.
        /// </summary>
        [Get("/Sensor/{sensorID}/PassKey")]
        [DoNotLogContent]
        Task<string> GetSensorPassKeyAsync(string sensorID, int sensorTypeID);

        [Post("/Sensor/{sensorID}/PassKey")]
        [DoNotLogContent]
        Task PostSensorPassKeyAsync(string sensorID, int sensorTypeID, [Body] ValueRequestDTO request);

        [Put("/Sensor/{sensorID}/Firmware")]
        Task<FirmwareUpdateResponseDTO> PutSensorFirmwareAsync(string sensorID, int sensorTypeID, string firmwareVersion);

        /// <summary>
        /// This read is a POST so the sensor lists can travel in the body.
        /// </summary>
        [Post("/Sensor/MaintenanceSchedule")]
        Task<SensorsMaintenanceResponseDTO[]> GetSensorMaintenanceScheduleAsync(DateTime? startTime, DateTime? endTime, [Body] SensorListRequestDTO[] sensorLists);
    }
}
