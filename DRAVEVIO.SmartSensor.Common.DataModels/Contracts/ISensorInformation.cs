/*
 * A read-write contract for one sensor's device id, type key, authentication id and pass key,
 * firmware version, and firmware update response.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Contracts
{
    public interface ISensorInformation
    {
        string DeviceID { get; set; }
        SensorTypeKey SensorTypeKey { get; set; }
        string AuthenticationID { get; set; }
        string AuthenticationPassKey { get; set; }
        string FirmwareVersion { get; set; }
        FirmwareUpdateResponse FirmwareUpdate { get; set; }
    }
}
