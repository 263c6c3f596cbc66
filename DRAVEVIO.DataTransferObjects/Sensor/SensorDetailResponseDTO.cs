/*
 * Full view of one sensor: the inherited identifier and version strings plus commission state,
 * firmware ID, sensor type and property values. It also carries the subscription, asset
 * properties, firmware update and configuration profiles. The subscription member brings the
 * template-labelled code and dates into this view.
 */
using DRAVEVIO.DataTransferObjects.Attributes;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.SensorType;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorDetailResponseDTO : SensorBaseDTO
    {
        public bool isCommissioned { get; set; }
        public int firmwareID { get; set; }
        public SensorTypeDTO sensorType { get; set; }
        public IList<SensorPropertyValueResponseDTO> properties { get; set; }
        public SensorActiveSubscriptionResponseDTO subscription { get; set; }
        public IList<AssetPropertyValueResponseDTO> assetProperties { get; set; }
        public FirmwareUpdateResponseDTO firmwareUpdate { get; set; }
        public IList<ConfigurationProfileDTO> configurationProfiles { get; set; }
    }
}
