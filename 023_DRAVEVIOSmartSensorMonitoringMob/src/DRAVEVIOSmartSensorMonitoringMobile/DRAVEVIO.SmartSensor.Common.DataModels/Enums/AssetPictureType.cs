namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum AssetPictureType
    {
        Undefined,
        AssetImage,
        NameplateImage,
        Attachment
    }
}
