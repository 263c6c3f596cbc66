/*
 * A configuration profile tied to an asset type by ID, name and description, with untyped
 * connection data.
 */
namespace DRAVEVIO.DataTransferObjects.SensorType
{
    public class AssetTypeConfigurationProfileDTO:ConfigurationProfileDTO
    {
        public int assetTypeID { get; set; }
        public string assetTypeName { get; set; }
        public string assetTypeDescription { get; set; }
        public object connectionData { get; set; }
    }
}
