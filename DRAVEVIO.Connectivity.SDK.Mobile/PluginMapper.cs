/*
 * Holds one AutoMapper instance that converts between Plugin.BLE objects and the SDK's Bluetooth
 * types. Initialize must run before Map, because Map otherwise calls through a null mapper and
 * throws. Plugin objects become SDK objects by being wrapped. An SDK BleDevice goes back the other
 * way by being unwrapped.
 */
using AutoMapper;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using BleInterface = DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using Args = DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Mobile.Bluetooth;
using Plugin.BLE.Abstractions;

namespace DRAVEVIO.Connectivity.SDK.Mobile
{
    internal static class PluginMapper
    {
        /// <summary>
        /// Set by Initialize. Each later call to Initialize replaces it with a newly configured
        /// mapper.
        /// </summary>
        static IMapper _autoMapper;

        internal static void Initialize()
        {
            var config = new MapperConfiguration(cfg => CreateMaps(cfg));
            _autoMapper = config.CreateMapper();
        }

        internal static T Map<T>(object obj)
        {
            return _autoMapper.Map<T>(obj);
        }

        private static void CreateMaps(IMapperConfigurationExpression cfg)
        {
            #region BleClasses_PluginToInterface
            // This direction unwraps rather than maps: a BleDevice yields the plugin device it
            // wraps, so no new object is made.
            cfg.CreateMap<BleDevice, IDevice>().ConvertUsing(p => p.PluginDevice);

            // A plugin device becomes an SDK device by constructing a BleDevice around it. The
            // service and characteristic maps below follow the same pattern.
            cfg.CreateMap<IDevice, BleInterface.IBleDevice>()
               .ConstructUsing(p => new BleDevice(p));

            cfg.CreateMap<IService, BleInterface.IBleService>()
               .ConstructUsing(p => new BleService(p));

            cfg.CreateMap<ICharacteristic, BleInterface.IBleCharacteristic>()
               .ConstructUsing(p => new BleCharacteristic(p));
            #endregion

            #region BleEventArgs_PluginToInterface
            // These types have no custom conversion, so AutoMapper copies their members by
            // matching names.
            cfg.CreateMap<DeviceEventArgs, Args.BleDeviceEventArgs>();
            cfg.CreateMap<CharacteristicUpdatedEventArgs, Args.BleCharacteristicUpdatedEventArgs>();
            cfg.CreateMap<AdvertisementRecord, Args.BleAdvertisementRecord>();
            cfg.CreateMap<AdvertisementRecordType, Args.BleAdvertisementRecordType>();
            #endregion
        }
    }
}
