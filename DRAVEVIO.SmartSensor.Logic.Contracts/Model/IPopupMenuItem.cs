/*
 * Read-only contract for a popup menu entry with an id, title and description.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public interface IPopupMenuItem
    {
        int Id { get; }
        string Title { get; }
        string Description { get; }
    }
}
