using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Devices;

namespace DRAVEVIO.Connectivity.SDK.Core.Scanner
{
    /// <summary>
    /// Defines the <see cref="IDiscoveryListener" />.
    /// </summary>
    public interface IDiscoveryListener : IDeviceRangeListener, IListener
    {
        /// <summary>
        /// The OnError.
        /// </summary>
        /// <param name="error">The error<see cref="Model.ScanError"/>.</param>
        void OnError(Model.ScanError error);
    }
}
