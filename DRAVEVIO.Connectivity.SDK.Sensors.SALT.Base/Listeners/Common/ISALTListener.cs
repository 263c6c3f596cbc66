namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners.Common
{
    /// <summary>
    /// All the SALT command listeners in one.
    /// </summary>
    public interface ISALTListener : IAuthenticateListener, IAuthenticateResetListener, IWriteNameplateListener, IReadNameplateListener,
        IReadMeasurementsListener, IReadTrendCurrentListener, IReadFirmwareListener, IReadSelfTestListener, ITurnOnOffListener,
        IPurgeListener, IWriteCartridgeInfoListener
    {
    }
}
