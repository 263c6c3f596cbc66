/*
 * Picture kinds are numbered 0 to 3; every other member is an alias of AssetImage, NameplateImage
 * or Attachment and compares equal to it.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum AssetPictureType
    {
        Undefined,
        AssetImage,
        NameplateImage,
        Attachment,
        AssetThumbnail = AssetImage,
        AssetNameplate = NameplateImage,
        Report = Attachment,
        Asset = AssetImage,
        AssetPicture = AssetImage,
        Nameplate = NameplateImage
    }
}
