namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    /// <summary>
    /// Debug is the enum's default value.
    /// </summary>
    public enum BuildConfigurationType
    {
        Debug,
        Release
    }
}
