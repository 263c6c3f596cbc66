/*
 * Routes received bytes to a handler and returns a bool, which the transporter extensions pass
 * back.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Extensions;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Base
{
    internal interface IDataReceivedDispatcher
    {
        Task<bool> DispatchDataReceivedAsync(byte[] data, OnDataReceivedHandler dataHandler);
    }
}
