/*
 * Contract for handing a received byte buffer, together with the handler that should process it,
 * to an asynchronous dispatch step.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base
{
    internal interface IDataReceivedDispatcher
    {
        /// <summary>
        /// The caller supplies both the raw bytes and the OnDataReceivedHandler. The returned bool
        /// is decided by the implementer.
        /// </summary>
        Task<bool> DispatchDataReceivedAsync(byte[] data,
            OnDataReceivedHandler dataHandler);
    }
}
