/*
 * AuthenticateResetListener inherits the authenticate listener, so an implementer for a reset must
 * handle both OnAuthenticateSuccess and OnAuthenticateResetSuccess.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IAuthenticateListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnAuthenticateSuccess();
    }

    public interface IAuthenticateResetListener : IAuthenticateListener
    {
        void OnAuthenticateResetSuccess();
    }
}
