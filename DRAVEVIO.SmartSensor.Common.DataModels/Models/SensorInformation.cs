/*
 * Holds authentication values, a device id, a sensor type key and firmware details for
 * ISensorInformation. It has no logic of its own.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class SensorInformation: ISensorInformation
    {
        public string AuthenticationID { get; set; }
        public string AuthenticationPassKey { get; set; }
        public string DeviceID { get; set; }

        public SensorTypeKey SensorTypeKey { get; set; }

        public string FirmwareVersion { get; set; }
        public FirmwareUpdateResponse FirmwareUpdate { get; set; }
    }
}
