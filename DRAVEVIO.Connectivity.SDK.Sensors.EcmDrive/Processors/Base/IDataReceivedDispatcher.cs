using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Internals;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors.Base
{
    /// <summary>
    /// Represents logic of data receiving.
    /// </summary>
    internal interface IDataReceivedDispatcher
    {
        /// <summary>
        /// Dispatches data when received from device.
        /// </summary>
        /// <param name="data">Data which was received from device.</param>
        /// <param name="dataHandler">Represents callback to handle received data.</param>
        /// <param name="expectedCommand">Command which was sent for comparing it with response.</param>
        /// <returns>True if data handling complete successfully, otherwise - false.</returns>
        Task<bool> DispatchDataReceivedAsync(byte[] data, OnDataReceivedHandler dataHandler, byte[] expectedCommand);
    }
}
