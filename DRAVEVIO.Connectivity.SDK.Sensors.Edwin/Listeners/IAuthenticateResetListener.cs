/*
 * AuthenticateReset callbacks: separate success calls for authentication and for reset, each
 * passing a key as bytes.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IAuthenticateResetListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>
    {
        void OnAuthenticateSuccess(byte[] aesKey);
        void OnAuthenticateResetSuccess(byte[] aesKey);
    }
}
