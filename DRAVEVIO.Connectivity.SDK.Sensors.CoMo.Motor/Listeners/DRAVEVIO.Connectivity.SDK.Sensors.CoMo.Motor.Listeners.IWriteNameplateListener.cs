using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    /// <summary>Callback interface which should be used if the consuming app uses WriteNameplate command.</summary>
    /// <seealso cref="ICoMoMotorProcessorListener" />
    public interface IWriteNameplateListener : ICoMoMotorProcessorListener
    {
        /// <summary>Called when the nameplate has been written successfully to the device.</summary>
        void OnNameplateWriteSuccess();
    }
}
