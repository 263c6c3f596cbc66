using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Constants;
using System.Collections.Generic;
using System.Linq;
using DeviceType = DRAVEVIO.Connectivity.SDK.Core.Model.DeviceType;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Utils
{
    public static class SensorTypeUtils
    {
        /// <summary>
        /// Each DeviceType maps to exactly one key. Two equal DeviceConstants would make this
        /// initializer throw, failing the whole type's initialization.
        /// </summary>
        private static readonly Dictionary<DeviceType, SensorTypeKey> _sensorTypeKeys = new Dictionary<DeviceType, SensorTypeKey>
        {
            { DeviceConstants.SmartSensorDeviceType, SensorTypeKey.SmartSensor },
            { DeviceConstants.EdwinDeviceType, SensorTypeKey.Edwin },
            { DeviceConstants.PumpSensorDeviceType, SensorTypeKey.Pump },
            { DeviceConstants.AmbientSensorDeviceType, SensorTypeKey.Ambient },
            { DeviceConstants.CoMoMotorDeviceType, SensorTypeKey.CoMoBaseMotor },
            { DeviceConstants.CoMoPumpDeviceType, SensorTypeKey.CoMoBasePump },
            { DeviceConstants.CoMoWimonDeviceType, SensorTypeKey.CoMoOGWimon },
            { DeviceConstants.EcmDriveSensorDeviceType, SensorTypeKey.EcmDrive },
            { DeviceConstants.GenericMachineDeviceType, SensorTypeKey.GenericMachine },
            { DeviceConstants.DFUDeviceType, SensorTypeKey.Dfu },
            { DeviceConstants.HandHeldDeviceType, SensorTypeKey.HandHeld },
            { DeviceConstants.SmartHMIDeviceType, SensorTypeKey.SmartHMI },
            { DeviceConstants.SALTStarDeviceType, SensorTypeKey.SALTStar },
            { DeviceConstants.SALTUltraDeviceType, SensorTypeKey.SALTUltra },
            { DeviceConstants.MSRDeviceType, SensorTypeKey.MachSenseR }
        };

        /// <summary>
        /// Field initializers run before the static constructor, and the constructor never
        /// overwrites a key. So this preset entry (CoMoLight to the CoMo motor device type) always
        /// wins.
        /// </summary>
        private static readonly Dictionary<SensorType, DeviceType> _deviceTypes = new Dictionary<SensorType, DeviceType>
        {
            { SensorType.CoMoLight, DeviceConstants.CoMoMotorDeviceType }
        };

        static SensorTypeUtils()
        {
            // When several device types share one SensorType, only one of them is kept for the
            // reverse lookup.
            foreach (var pair in _sensorTypeKeys)
            {
                if (!_deviceTypes.ContainsKey(pair.Value.SensorType)) _deviceTypes.Add(pair.Value.SensorType, pair.Key);
            }
        }

        public static SensorTypeKey GetSensorTypeKey(Device device)
        {
            // A null device, a null device type or an unmapped type gives null.
            return device?.DeviceType != null && _sensorTypeKeys.TryGetValue(device.DeviceType, out var key) ? key : null;
        }

        public static DeviceType GetDeviceType(this SensorTypeKey sensorTypeKey)
        {
            return sensorTypeKey != null && _deviceTypes.TryGetValue(sensorTypeKey.SensorType, out var deviceType) ? deviceType : null;
        }

        public static CommunicationType GetCommunicationType(this SensorTypeKey sensorTypeKey)
        {
            // Works on a null key, because GetDeviceType returns null for it and ?. stops there.
            return sensorTypeKey.GetDeviceType()?.GetCommunicationType();
        }

        /// <summary>
        /// Sensor types that can be commissioned on an asset (not the bootloader nor the handheld tool)
        /// </summary>
        public static List<SensorType> GetCommissionableSensorTypes()
        {
            // Distinct is needed because several device types may share one SensorType.
            return _sensorTypeKeys.Values.Select(k => k.SensorType)
                .Where(t => t != SensorType.Dfu && t != SensorType.HandHeld)
                .Distinct().ToList();
        }
    }
}
