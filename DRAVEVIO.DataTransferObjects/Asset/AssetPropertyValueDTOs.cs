using DRAVEVIO.DataTransferObjects.Measurement;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetPropertyValueRequestDTO : BaseDTO
    {
        public string assetPropertyType { get; set; }
        public object assetPropertyValue { get; set; }
    }

    public class AssetPropertyValueResponseDTO : BaseDTO
    {
        public string assetPropertyType { get; set; }
        public string assetPropertyName { get; set; }
        public string assetPropertyValue { get; set; }
        public int assetPropertyPrecision { get; set; }
        public MeasurementUnitGroupDTO measurementUnitGroup { get; set; }
    }

    public class FirmwareUpdateResponseDTO : BaseDTO
    {
        public bool updateAvailable { get; set; }
        public bool updateEnforced { get; set; }
        public int? updateFirmwareID { get; set; }
        public string updateFirmwareVersion { get; set; }
    }
}
