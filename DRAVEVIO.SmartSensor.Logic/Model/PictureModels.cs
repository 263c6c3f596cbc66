using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    /// <summary>
    /// The kind of a picture and the size it is cropped to.
    /// </summary>
    public class PictureInformations
    {
        public PictureInformations(AssetPictureType type, int width, int height)
        {
            AssetPictureType = type;
            Width = width;
            Height = height;
        }

        public AssetPictureType AssetPictureType { get; }

        public AssetPictureType Type => AssetPictureType;

        public int Width { get; }

        public int Height { get; }
    }

    /// <summary>
    /// A picture shown in the picture list / detail pages.
    /// </summary>
    public class PictureModel : ObservableDictionary
    {
        public PictureModel(PictureInformations pictureInfos, AssetTypeId assetTypeId, string uniqueId = null)
        {
            PictureInfos = pictureInfos;
            AssetTypeId = assetTypeId;
            UniqueId = uniqueId;
        }

        public PictureInformations PictureInfos { get; }

        public PictureInformations Type => PictureInfos;

        public AssetTypeId AssetTypeId { get; }

        public string UniqueId { get; set; }

        public string Title { get => Get<string>(); set => Set(value); }

        public Xamarin.Forms.ImageSource ImageSource { get => Get<Xamarin.Forms.ImageSource>(); set => Set(value); }

        public bool IsLoadingFailed { get => Get<bool>(); set => Set(value); }

        public byte[] UnsavedFullSizePictureContent { get; set; }

        public byte[] UnsavedThumbnailPictureContent { get; set; }

        public byte[] ConfirmedFullSizePictureContent { get; set; }
    }
}

namespace DRAVEVIO.SmartSensor.Logic.Constants
{
    using DRAVEVIO.SmartSensor.Logic.Model;

    public static class PictureConstants
    {
        public static readonly PictureInformations AssetPicture = new PictureInformations(AssetPictureType.AssetImage, 800, 600);
        public static readonly PictureInformations NameplatePicture = new PictureInformations(AssetPictureType.NameplateImage, 800, 600);
        public static readonly PictureInformations AttachmentPicture = new PictureInformations(AssetPictureType.Attachment, 400, 300);
    }
}
