/*
 * Sizes 1 to 3 with aliases; no member is 0, so default(PictureSize) names none of them.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum PictureSize
    {
        FullSize = 1,
        ReducedSize = 2,
        Thumbnail = 3,
        Original = FullSize,
        Big = FullSize,
        Reduced = ReducedSize,
        Standard = ReducedSize,
        Small = Thumbnail
    }
}
