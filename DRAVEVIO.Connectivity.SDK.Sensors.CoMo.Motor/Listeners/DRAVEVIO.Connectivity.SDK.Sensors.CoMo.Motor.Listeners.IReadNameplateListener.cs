using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    /// <summary>Callback interface which should be used if the consuming app uses ReadNameplate command.</summary>
    /// <seealso cref="ICoMoMotorProcessorListener" />
    public interface IReadNameplateListener : ICoMoMotorProcessorListener
    {
        /// <summary>Called when nameplate was read from the asset.</summary>
        /// <param name="nameplate">The nameplate read from the asset.</param>
        void OnNameplateRead(CoMoMotorNameplate nameplate);

        /// <summary>Called if nameplate has not been set on the asset.</summary>
        /// <param name="nameplate">The nameplate read from the asset.</param>
        void OnNoNameplateSet(CoMoMotorNameplate nameplate);
    }
}
