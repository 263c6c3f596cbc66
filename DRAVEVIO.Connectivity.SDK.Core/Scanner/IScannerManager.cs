using DRAVEVIO.Connectivity.SDK.Core.Model;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Scanner
{
    /// <summary>
    /// Defines the <see cref="IScannerManager" />.
    /// </summary>
    public interface IScannerManager
    {
        /// <summary>
        /// The StartDiscoveryAsync.
        /// </summary>
        /// <param name="deviceTypes">The deviceTypes<see cref="DeviceType[]"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        Task StartDiscoveryAsync(params DeviceType[] deviceTypes);

        /// <summary>
        /// The StopDiscoveryAsync.
        /// </summary>
        /// <param name="deviceTypes">The deviceTypes<see cref="DeviceType[]"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        Task StopDiscoveryAsync(params DeviceType[] deviceTypes);

        /// <summary>
        /// The AddDiscoveryListener.
        /// </summary>
        /// <param name="listener">The listener<see cref="IDiscoveryListener"/>.</param>
        void AddDiscoveryListener(IDiscoveryListener listener);

        /// <summary>
        /// The RemoveDiscoveryListener.
        /// </summary>
        /// <param name="listener">The listener<see cref="IDiscoveryListener"/>.</param>
        void RemoveDiscoveryListener(IDiscoveryListener listener);

        /// <summary>
        /// The IsScanning.
        /// </summary>
        /// <param name="deviceType">The deviceType<see cref="DeviceType"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        bool IsScanning(DeviceType deviceType);
    }
}
