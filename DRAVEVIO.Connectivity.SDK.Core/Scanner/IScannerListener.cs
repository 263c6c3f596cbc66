using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Scanner
{
    /// <summary>
    /// Defines the <see cref="IScannerListener" />.
    /// </summary>
    internal interface IScannerListener : IListener
    {
        /// <summary>
        /// The OnDeviceAdvertised.
        /// </summary>
        /// <param name="device">The device<see cref="Device"/>.</param>
        void OnDeviceAdvertised(Device device);

        /// <summary>
        /// The OnScannerError.
        /// </summary>
        /// <param name="error">The error<see cref="ScanError"/>.</param>
        void OnScannerError(ScanError error);
    }
}
