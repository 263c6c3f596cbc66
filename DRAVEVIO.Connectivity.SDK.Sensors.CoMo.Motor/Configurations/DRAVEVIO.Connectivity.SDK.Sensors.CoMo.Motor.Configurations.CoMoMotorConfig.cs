/*
 * Decides whether a discovered Bluetooth LE device is a motor sensor, and registers this
 * configuration under the motor type's ID. The base check must pass first. The manufacturer info
 * string then decides which byte of the manufacturer-specific advertisement data holds the profile
 * and how it is read. Only profile 1 is accepted.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations
{
    [RegisterDeviceConfig("CoMoMotorDeviceType", typeof(CoMoMotorConfig))]
    internal class CoMoMotorConfig : CoMoConfig
    {
        private const byte MotorProfile = 1;

        public override Core.Model.DeviceType DeviceType => CoMoMotorDeviceType.Instance;

        /// <summary>
        /// Hardware variant codes this type accepts; they override the base configuration's list.
        /// </summary>
        protected override byte[] SupportedHardwareVariants => new byte[] { 0x07, 0x08, 0x02, 0x01 };

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var bleDevice = discoveredDevice as IBleDevice;

            if (base.IsDeviceTypeMatching(discoveredDevice))
            {
                var manufacturerInfo = GetManufacturerInfo(bleDevice);

                if (manufacturerInfo.Equals("99FD"))
                {
                    // Manufacturer service 99FD exists, finally determine whether it is a motor
                    var data = bleDevice?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ManufacturerSpecificData)?.Data?.ElementAtOrDefault(2);
                    // The cast keeps a missing byte as null, and null never equals MotorProfile.
                    // For example, data only two bytes long gives false here.
                    var deviceProfile = (int?)data;

                    return deviceProfile == MotorProfile;
                }
                else if (manufacturerInfo.Equals("BD06"))
                {
                    // Manufacturer service BD06 exists, finally determine whether it is a motor
                    var data = bleDevice?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ManufacturerSpecificData)?.Data?.ElementAtOrDefault(3);

                    // Here the profile is the part of the fourth byte that GetBitsValue extracts
                    // with arguments 0 and 4, not the whole byte. A missing byte returns false
                    // before the cast.
                    return data != null && ByteUtils.GetBitsValue((byte)data, 0, 4) == MotorProfile;
                }
            }

            // Reached when the base check fails or the manufacturer info matches neither string.
            return false;
        }
    }
}
