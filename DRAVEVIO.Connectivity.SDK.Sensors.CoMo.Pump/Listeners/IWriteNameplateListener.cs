namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    /// <summary>
    /// Interface to catch the response of a <see cref="Commands.CoMoPumpCommands.WriteNameplate"/> command.
    /// </summary>
    public interface IWriteNameplateListener : ICoMoPumpProcessorListener
    {
        /// <summary>
        /// Indicates that the nameplate for the Pump device has been written successfully.
        /// </summary>
        void OnNameplateWriteSuccess();
    }
}
