/*
 * Extends a sensor type with its property values and the asset-type configuration profiles that
 * belong to it.
 */
using DRAVEVIO.DataTransferObjects.Sensor;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.SensorType
{
    public class SensorTypeResponseDTO : SensorTypeDTO
    {
        public IList<SensorPropertyValueResponseDTO> typeProperties { get; set; }
        public IList<AssetTypeConfigurationProfileDTO> configurationProfiles { get; set; }
    }
}
