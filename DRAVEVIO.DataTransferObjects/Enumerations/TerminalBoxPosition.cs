/*
 * Terminal box positions, numbered Top 0 through Right 3, with no JSON converter.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum TerminalBoxPosition
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
