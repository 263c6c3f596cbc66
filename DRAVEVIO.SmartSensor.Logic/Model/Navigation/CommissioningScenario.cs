/*
 * Names the commissioning flows; the asset info, mounting and nameplate scenario interfaces use
 * them as keys.
 */
namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    public enum CommissioningScenario
    {
        AddAsset,
        EditAssetInfo,
        EditMountingInfo,
        EditNameplateInfo,
        EditAdditionalInfo,
        EditRegreasing,
        ReplaceCartridge
    }
}
