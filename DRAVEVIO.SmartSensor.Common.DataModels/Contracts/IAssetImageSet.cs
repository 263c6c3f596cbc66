namespace DRAVEVIO.SmartSensor.Common.DataModels.Contracts
{
    /// <summary>
    /// Contains the set of image source for a specific asset. Currently
    /// contains two images that the asset would have: image and nameplate image.
    /// </summary>
    public interface IAssetImageSet
    {
        string UniqueID { get; set; }
        /// <summary>
        /// Typed as object; callers must cast it to the platform's image type.
        /// </summary>
        object AssetImageSource { get; set; }
        object NameplateImageSource { get; set; }
    }
}
