using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Listeners
{
    /// <summary>
    /// Base listener for every DFU processor: command callbacks that carry DFUError, plus flow
    /// events whose result is a bool.
    /// </summary>
    public interface IDFUDeviceProcessorListener : IDeviceCommandListener<DFUError>, IFlowEventListener<bool>
    {
    }

    public interface IWriteInitListener : IDFUDeviceProcessorListener, IDeviceCommandListener<DFUError>
    {
    }

    public interface IFirmwareUpdateListener : IWriteFirmwareListener
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Listeners.Common
{
    public interface IDFUDeviceListener : IDFUDeviceProcessorListener
    {
    }
}

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models.Common
{
}

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Exceptions
{
}
