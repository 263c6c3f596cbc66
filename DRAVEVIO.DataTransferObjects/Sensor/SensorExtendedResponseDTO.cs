/*
 * Extends the sensor response with asset property values and firmware update details, which the
 * detail response also carries.
 */
using DRAVEVIO.DataTransferObjects.Asset;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorExtendedResponseDTO : SensorResponseDTO
    {
        public IList<AssetPropertyValueResponseDTO> assetProperties { get; set; }
        public FirmwareUpdateResponseDTO firmwareUpdate { get; set; }
    }
}
