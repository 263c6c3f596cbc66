/*
 * Works out which data a firmware update will clear on a CoMo sensor from the properties flagged
 * in the firmware details.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Utils
{
    public class FirmwareUtilsCoMo : ISensorFirmwareUtils
    {
        public IEnumerable<FirmwareUpdateClearFlag> GetFirmwareUpdateClearFlags(
            FirmwareFileResponse firmwareFile, 
            FirmwareDetailsResponse firmwareDetails)
        {
            // Flags are added in a fixed order, trend data before passkey recovery. When neither
            // property is flagged the result is an empty array, not null.
            List<FirmwareUpdateClearFlag> result = new List<FirmwareUpdateClearFlag>();
            if (firmwareDetails.HasFirmwareUpdateClearFlag(FirmwarePropertyType.ClearTrendData))
                result.Add(FirmwareUpdateClearFlag.TrendData);

            if (firmwareDetails.HasFirmwareUpdateClearFlag(FirmwarePropertyType.EnablePasskeyRecovery))
                result.Add(FirmwareUpdateClearFlag.PasskeyRecovery);

            return result.ToArray();
        }
    }
}
