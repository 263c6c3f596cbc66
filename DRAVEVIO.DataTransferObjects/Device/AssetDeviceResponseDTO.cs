namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// Class <c>AssetDeviceResponseDTO</c> models the device controller asset response attributes.
    /// Inherits from UserDeviceResponseDTO.
    /// </summary>
    public class AssetDeviceResponseDTO : UserDeviceResponseDTO
    {
        /// <summary>
        /// administrated asset ID
        /// </summary>
        public int assetID { get; set; }
    }
}
