/*
 * Asynchronously hands received Bluetooth bytes to a handler, together with the sub-command byte
 * the caller expects.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base
{
    interface IDataReceivedDispatcher
    {
        Task<bool> DispatchDataReceivedAsync(byte[] data, OnDataReceivedHandler dataHandler, byte expectedSubCommand);
    }
}
