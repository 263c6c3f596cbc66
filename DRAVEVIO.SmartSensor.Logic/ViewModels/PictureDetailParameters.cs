/*
 * Carries a picture and its asset to the picture detail page, and carries back the user's choice
 * as the two Should flags.
 */
namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
    using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
    using DRAVEVIO.SmartSensor.Logic.Model;

    internal class PictureDetailParameters
    {
        public PictureModel PictureModel { get; set; }
        public AssetPictureType RequestedPictureType { get; set; }
        public AssetExtendedResponse Asset { get; set; }
        public bool ShouldBeSetAsDefault { get; set; }
        /// <summary>
        /// Set by PictureDetailViewModel on this same instance before it navigates back, so any
        /// code holding the reference can read the result.
        /// </summary>
        public bool ShouldBeDeleted { get; set; }
        public bool ButtonsEnabled { get; set; }
    }
}
