using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Configurations;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Configurations
{
    /// <summary>
    /// Generic Machine config.
    /// </summary>
    /// <seealso cref="SmartSensorBaseConfig" />
    [RegisterDeviceConfig(nameof(GenericMachineDeviceType), typeof(GenericMachineConfig))]
    internal class GenericMachineConfig : SmartSensorBaseConfig
    {
        #region Public Properties

        /// <summary>
        /// The device type.
        /// </summary>
        public override DeviceType DeviceType => GenericMachineDeviceType.Instance;

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether the device type is matching.
        /// </summary>
        /// <param name="discoveredDevice">The discovered device.</param>
        /// <returns><c>true</c> if matching, otherwise <c>false</c>.</returns>
        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            // The name prefix is one of three tests that must all pass. It is compared with the
            // culture-sensitive StartsWith(string) overload.
            string namePrefix = "G";
            // Anything that is not an IBleDevice is rejected first. A device whose Name is null
            // gives null from the conditional call, which is not equal to true, so it never
            // matches. The UUID compared against is the inherited UUID property.
            return (discoveredDevice is IBleDevice bleDevice &&
                    bleDevice.GetDeviceUUID().Equals(UUID) &&
                    bleDevice.Name?.StartsWith(namePrefix) == true);
        }

        #endregion
    }

    /// <summary>
    /// Generic Machine device type.
    /// </summary>
    /// <seealso cref="SmartSensorBaseDeviceType" />
    public class GenericMachineDeviceType : SmartSensorBaseDeviceType
    {
        /// <summary>
        /// Singleton.
        /// </summary>
        public static readonly DeviceType Instance = new GenericMachineDeviceType();

        #region Public Properties

        /// <summary>
        /// Gets the unique device type id.
        /// </summary>
        public override string ID { get; } = nameof(GenericMachineDeviceType);

        #endregion

        #region Private Constructors

        /// <summary>
        /// Prevents a default instance of the <see cref="GenericMachineDeviceType"/> class from being created.
        /// </summary>
        private GenericMachineDeviceType()
        { }

        #endregion
    }
}
