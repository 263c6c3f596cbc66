namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum ChangeMethod
    {
        Add,
        Update,
        Delete,
        Get
    }
}
