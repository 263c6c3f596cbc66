namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests
{
    /// <summary>
    /// Body of AddNewAsset, passed unchanged to AddAssetAsync.
    /// </summary>
    public class MSRAssetRequest
    {
        public int AssetGroupID { get; set; }

        public string AssetName { get; set; }

        public int AssetTypeId { get; set; }

        public int ConfigurationProfileID { get; set; }

        public int OrganizationId { get; set; }

        public int PlantId { get; set; }

        public string SerialNumber { get; set; }
    }
}
