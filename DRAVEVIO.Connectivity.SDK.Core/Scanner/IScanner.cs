using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Scanner
{
    /// <summary>
    /// Defines the <see cref="IScanner" />.
    /// </summary>
    internal interface IScanner
    {
        /// <summary>
        /// The StartScanAsync.
        /// </summary>
        /// <param name="deviceTypes">The deviceTypes<see cref="DeviceType[]"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        Task StartScanAsync(DeviceType[] deviceTypes);

        /// <summary>
        /// The StopScanAsync.
        /// </summary>
        /// <returns>The <see cref="Task"/>.</returns>
        Task StopScanAsync();

        /// <summary>
        /// The SetScannerListener.
        /// </summary>
        /// <param name="listener">The listener<see cref="IScannerListener"/>.</param>
        void SetScannerListener(IScannerListener listener);

        /// <summary>
        /// Gets a value indicating whether IsScanning.
        /// </summary>
        bool IsScanning { get; }
    }
}
