/*
 * Exposes the singleton DeviceType instance of each sensor type from the connectivity SDK as a
 * shared static field, and builds the SupportedDeviceTypes array from these fields so callers can
 * enumerate supported types. No methods or mutable state of its own; the values are fixed when the
 * class is first used.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Constants
{
    /// <summary>
    /// Constants class for all the supported device types.
    /// </summary>
    public static class DeviceConstants
    {
        /// <summary>
        /// The supported device types (called sensors)
        /// </summary>
        public static readonly DeviceType SmartSensorDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Configurations.SmartSensorDeviceType.Instance;
        /// <summary>
        /// Each field reads the SDK type's Instance property once, during static initialization of
        /// DeviceConstants, and keeps that object reference for the life of the process.
        /// </summary>
        public static readonly DeviceType EdwinDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations.EdwinDeviceType.Instance;
        public static readonly DeviceType PumpSensorDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Configurations.PumpSensorDeviceType.Instance;
        public static readonly DeviceType AmbientSensorDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations.AmbientSensorDeviceType.Instance;
        public static readonly DeviceType CoMoMotorDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations.CoMoMotorDeviceType.Instance;
        public static readonly DeviceType CoMoPumpDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations.CoMoPumpDeviceType.Instance;
        public static readonly DeviceType CoMoWimonDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Configurations.CoMoOGDeviceType.Instance;
        public static readonly DeviceType EcmDriveSensorDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Configurations.EcmDriveDeviceType.Instance;
        public static readonly DeviceType GenericMachineDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Configurations.GenericMachineDeviceType.Instance;
        public static readonly DeviceType DFUDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Configurations.DFUDeviceType.Instance;
        public static readonly DeviceType HandHeldDeviceType = DRAVEVIO.Connectivity.SDK.Sensor.HandHeld.Configurations.HandHeldDeviceType.Instance;
        public static readonly DeviceType SmartHMIDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Configurations.SmartHMIDeviceType.Instance;
        public static readonly DeviceType SALTStarDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Configurations.SALTStarDeviceType.Instance;
        public static readonly DeviceType SALTUltraDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.SALT.Ultra.Configurations.SALTUltraDeviceType.Instance;
        /// <summary>
        /// Keep these fields declared above SupportedDeviceTypes. Static field initializers run in
        /// textual order, so an array declared earlier would capture null for every field not yet
        /// initialized.
        /// </summary>
        public static readonly DeviceType MSRDeviceType = DRAVEVIO.Connectivity.SDK.Sensors.MSR.Configurations.MSRDeviceType.Instance;

        /// <summary>
        /// Array of all supported device type
        /// </summary>
        public static readonly DeviceType[] SupportedDeviceTypes = new DeviceType[]
        {
            SmartSensorDeviceType,
            EdwinDeviceType,
            PumpSensorDeviceType,
            AmbientSensorDeviceType,
            CoMoMotorDeviceType,
            CoMoPumpDeviceType,
            CoMoWimonDeviceType,
            EcmDriveSensorDeviceType,
            GenericMachineDeviceType,
            DFUDeviceType,
            HandHeldDeviceType,
            SmartHMIDeviceType,
            SALTStarDeviceType,
            SALTUltraDeviceType

        };
    }
}
