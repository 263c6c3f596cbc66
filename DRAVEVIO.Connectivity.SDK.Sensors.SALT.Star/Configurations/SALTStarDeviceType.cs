using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Configurations
{
    /// <inheritdoc />
    public class SALTStarDeviceType : SALTDeviceType
    {
        /// <inheritdoc />
        public override string ID { get; } = "SALTStarDeviceType";

        /// <inheritdoc />
        public override bool HasScanData => false;

        /// <summary>
        /// Gets the singleton instance of this class.
        /// </summary>
        public static readonly DeviceType Instance = new SALTStarDeviceType();

        /// <summary>
        /// Constructs and initialize an instance of this class.
        /// </summary>
        private SALTStarDeviceType()
        {
        }
    }
}
