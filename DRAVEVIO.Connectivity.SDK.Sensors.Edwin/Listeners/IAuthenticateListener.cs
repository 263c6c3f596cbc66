/*
 * Authenticate command callbacks: success passes a key as bytes, and errors arrive as EdwinError.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IAuthenticateListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>
    {
        void OnAuthenticateSuccess(byte[] aesKey);
    }
}
