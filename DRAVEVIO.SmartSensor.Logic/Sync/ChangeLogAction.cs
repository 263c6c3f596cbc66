/*
 * Actions a change log can name: adding or removing.
 */
namespace DRAVEVIO.SmartSensor.Logic.Sync
{
    public enum ChangeLogAction
    {
        Add,
        Remove,
    }
}
