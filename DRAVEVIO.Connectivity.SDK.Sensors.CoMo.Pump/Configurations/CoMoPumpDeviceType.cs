using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations
{
    /// <summary>
    ///     Represents the device type for CoMo Pump module.
    /// </summary>
    public class CoMoPumpDeviceType : CoMoDeviceType
    {
        /// <summary>
        /// Id of the device type.
        /// </summary>
        public override string ID { get; } = nameof(CoMoPumpDeviceType);

        /// <summary>
        /// Private, so Instance is the only object. ID comes from nameof, so renaming this class
        /// changes the ID.
        /// </summary>
        private CoMoPumpDeviceType()
        { }

        /// <summary>
        ///     The singleton instance of this type.
        /// </summary>
        public static readonly DeviceType Instance = new CoMoPumpDeviceType();
    }
}
