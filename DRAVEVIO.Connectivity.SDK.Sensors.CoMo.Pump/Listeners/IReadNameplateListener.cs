using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    /// <summary>
    /// Interface to catch the response of a <see cref="Commands.CoMoPumpCommands.ReadNameplate"/> command.
    /// </summary>
    public interface IReadNameplateListener : ICoMoPumpProcessorListener
    {
        /// <summary>
        /// Indicates that the nameplate for the Pump device has been read successfully.
        /// </summary>
        /// <param name="nameplate">a object of <see cref="CoMoPumpNameplate"/></param>
        void OnNameplateRead(CoMoPumpNameplate nameplate);

        /// <summary>
        /// Indicates that the nameplate parameters are not set in sensor.
        /// </summary>
        /// <param name="nameplate">a object of <see cref="CoMoPumpNameplate"/></param>
        void OnNoNameplateSet(CoMoPumpNameplate nameplate);
    }
}
