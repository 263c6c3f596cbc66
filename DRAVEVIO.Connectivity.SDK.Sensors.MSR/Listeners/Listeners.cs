namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners
{
    using Core.Command;
    using Models;

    /// <summary>
    /// Base of every MSR listener. It fixes the error type to MSRError, which MSRProcessor raises.
    /// The interfaces below have no members; their types only select which listeners a command
    /// notifies.
    /// </summary>
    public interface IMSRProcessorListener : IDeviceCommandListener<MSRError>
    {
    }

    public interface IAuthenticateListener : IMSRProcessorListener
    {
    }

    public interface IDeviceInfoListener : IMSRProcessorListener
    {
    }

    public interface IReadFirmwareVersionListener : IMSRProcessorListener
    {
    }

    public interface IAddAssetListener : IMSRProcessorListener
    {
    }

    public interface IReadNameplateListener : IMSRProcessorListener
    {
    }

    public interface IWriteNameplateListener : IMSRProcessorListener
    {
    }

    public interface ISetPlatformEnvironmnetListener : IMSRProcessorListener
    {
    }

    public interface ISetNetworkConfigurationListener : IMSRProcessorListener
    {
    }

    public interface IReadMeasurementIntervalListener : IMSRProcessorListener
    {
    }

    public interface ITriggerMeasurementListener : IMSRProcessorListener
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners.Common
{
    /// <summary>
    /// Extends only the base interface, not the per-command ones, so by itself it does not satisfy
    /// any command's TListener.
    /// </summary>
    public interface IMSRListener : IMSRProcessorListener
    {
    }
}
