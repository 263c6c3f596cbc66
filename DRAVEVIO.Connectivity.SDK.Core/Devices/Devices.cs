using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Devices
{
    public interface IDeviceRangeListener : IListener
    {
        void OnDeviceEntersRange(Device device);

        void OnDeviceUpdate(Device device);

        void OnDeviceExitsRange(Device device);
    }

    public interface IDeviceManager
    {
        Device GetDevice(string name);

        IEnumerable<Device> NearbyDevices { get; }

        IEnumerable<Device> KnownDevices { get; }
    }

    /// <summary>
    /// Internal write side of the device store. The scanner pushes every advertised device here,
    /// while public callers only read.
    /// </summary>
    internal interface IInternalDeviceManager : IDeviceManager
    {
        void PutDeviceData(Device device);

        void AddDeviceRangeListener(IDeviceRangeListener listener);

        void RemoveDeviceRangeListener(IDeviceRangeListener listener);
    }
}
