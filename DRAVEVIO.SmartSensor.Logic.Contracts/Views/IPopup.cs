namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    /// <summary>
    /// Marker with no members; implementers only declare it.
    /// </summary>
    public interface IPopup
    {
    }
}
