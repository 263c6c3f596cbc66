/*
 * No converter attribute is applied, so Newtonsoft.Json by default writes these mounting types as
 * numbers 0 to 4.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum AssetMountingType
    {
        FootMount,
        FlangeMount,
        FaceMount,
        FootMountFlangeMount,
        FootMountFaceMount,
    }
}
