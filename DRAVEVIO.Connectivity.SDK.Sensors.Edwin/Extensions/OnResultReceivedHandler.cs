/*
 * Task-returning callback signature that takes no arguments and yields a bool.
 */
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions
{
    public delegate Task<bool> OnResultReceivedHandler();
}
