/*
 * Chooses which data to clear during an Edwin firmware update. The time flag is always included,
 * and flash data is added only when the firmware details carry the ClearFlashData property.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class FirmwareUtilsEdwin : ISensorFirmwareUtils
    {
        public IEnumerable<FirmwareUpdateClearFlag> GetFirmwareUpdateClearFlags(FirmwareFileResponse firmwareFile, FirmwareDetailsResponse firmwareDetails)
        {
            var flags = new List<FirmwareUpdateClearFlag>();

            // Clear time is always set, therefore we dont have to check
            flags.Add(FirmwareUpdateClearFlag.Time);
            // With ClearFlashData present the result is Time then FlashData; without it, the
            // result is Time alone.
            if (DRAVEVIO.SmartSensor.Common.Utils.Data.FirmwareDetailsExtensions.HasFirmwareUpdateClearFlag(firmwareDetails, FirmwarePropertyType.ClearFlashData))
                flags.Add(FirmwareUpdateClearFlag.FlashData);

            return flags.ToArray();
        }
    }
}
