/*
 * Declares an asynchronous contract for passing received bytes to a supplied handler, returning a
 * boolean result.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base
{
    interface IDataReceivedDispatcher
    {
        Task<bool> DispatchDataReceivedAsync(byte[] data, OnDataReceivedHandler dataHandler);
    }
}
