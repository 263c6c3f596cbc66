/*
 * Registers the pump device configuration and decides whether a discovered device is a pump. The
 * base check must pass first, and then the manufacturer ID picks which advertisement byte is
 * tested.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations
{
    [RegisterDeviceConfig(nameof(CoMoPumpDeviceType), typeof(CoMoPumpConfig))]
    internal class CoMoPumpConfig : CoMoConfig
    {
        private const byte PumpProfile = 0b0010;

        public override DeviceType DeviceType => CoMoPumpDeviceType.Instance;

        protected override byte[] SupportedHardwareVariants => new byte[] { 0b111, 0b1000, 0b000010, 0b000001 };

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var ble = discoveredDevice as IBleDevice;
            if (base.IsDeviceTypeMatching(discoveredDevice))
            {
                var companyId = GetManufacturerInfo(ble);
                if (companyId.Equals("99FD"))
                {
                    // Takes the third data byte of the first manufacturer-specific record. A
                    // missing record gives null and data shorter than three bytes gives 0, so both
                    // fail the test for 2.
                    var manDataVersion = ble?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ManufacturerSpecificData)?.Data?.ElementAtOrDefault(2);
                    return manDataVersion == 2;
                }

                if (companyId.Equals("BD06"))
                {
                    var sensorNode = ble?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ManufacturerSpecificData)?.Data?.ElementAtOrDefault(3);
                    // Passes only when the fourth byte exists and GetBitsValue(0, 4) on it equals
                    // PumpProfile (2).
                    return sensorNode.HasValue && sensorNode.Value.GetBitsValue(0, 4) == PumpProfile;
                }

            }

            // Reached when the base check fails or the ID matches neither value.
            return false;
        }
    }
}
