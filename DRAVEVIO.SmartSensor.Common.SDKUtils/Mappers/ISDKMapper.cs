namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers
{
    /// <summary>
    /// Marks the namespace of the SDK mappers (the types below it are registered by namespace).
    /// </summary>
    public interface ISDKMapper
    {
    }
}
