/*
 * Members a sensor record exposes: its credentials, device id, type key and firmware details.
 * SensorInformation implements it.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Contracts
{
    public interface ISensorInformation
    {
        string AuthenticationID { get; set; }
        string AuthenticationPassKey { get; set; }
        string DeviceID { get; set; }
        SensorTypeKey SensorTypeKey { get; set; }
        string FirmwareVersion { get; set; }
        FirmwareUpdateResponse FirmwareUpdate { get; set; }
    }
}
