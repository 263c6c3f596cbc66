/*
 * Takes raw received bytes plus an OnDataReceivedHandler and completes asynchronously with a bool
 * result.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base
{
    internal interface IDataReceivedDispatcher
    {
        Task<bool> DispatchDataReceivedAsync(byte[] data, OnDataReceivedHandler dataHandler);
    }
}
