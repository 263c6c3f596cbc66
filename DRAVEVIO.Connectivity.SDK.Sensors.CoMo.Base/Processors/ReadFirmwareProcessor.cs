/*
 * Reads the sensor's firmware version over the operational-config characteristic and picks one of
 * two request forms by the manufacturer ID in the BLE advertisement. When the
 * manufacturer-specific data yields the ID "BD06", a firmware read is requested and decoded as raw
 * bytes. In every other case, including a device that is not an IBleDevice or has no such record,
 * the JSON variant is requested and decoded. Both paths share OnDataReceivedAsync, which collects
 * each notification payload into _data until the end-of-transmission header arrives.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class ReadFirmwareProcessor : CoMoProcessor<object, string, IReadFirmwareListener>
    {
        private IList<byte[]> _data;

        public ReadFirmwareProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override async Task<string> ExecuteAsync(object data)
        {
            IBleDevice device = this.Transporter.DeviceConnection.Device.DiscoveredDevice as IBleDevice;
            byte[] manufacturerData = device?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ManufacturerSpecificData)?.Data;
            string firmwareVersion = string.Empty;
            // _data is reset on each call so chunks from an earlier read are not joined into this
            // one.
            _data = new List<byte[]>();

            if (manufacturerData != null && CoMoSensorUtils.GetManufacturerId(manufacturerData) == "BD06")
            {
                byte[] sendData = CoMoRequestFactory.BuildReadRequest((byte)ServiceType.Image, (byte)ImageReadLimitType.Firmware);
                await Transporter.WriteAndListenNotifyUntilCompletedAsync(
                    Addresses.OperationalConfigAddress,
                    sendData,
                    OnDataReceivedAsync,
                    this
                );

                // The chunks are concatenated in arrival order before decoding.
                firmwareVersion = CoMoDecoder.GetFirmwareVersion(_data.SelectMany(p => p).ToArray());
            }
            else
            {
                byte[] sendData = CoMoRequestFactory.BuildReadRequest((byte)ServiceType.Image, (byte)ImageReadLimitType.FirmwareJSON);
                await Transporter.WriteAndListenNotifyUntilCompletedAsync(
                    Addresses.OperationalConfigAddress,
                    sendData,
                    OnDataReceivedAsync,
                    this
                );

                firmwareVersion = CoMoDecoder.GetFirmwareVersionFromJSON(_data.SelectMany(p => p).ToArray());
            }

            Listeners.DispatchEvents(p => p.OnFirmwareRead(firmwareVersion));
            return firmwareVersion;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // The expected sequence is the number of chunks already stored modulo 4, so packets
            // are checked as 0, 1, 2, 3 and then 0 again for the fifth.
            HandleHeaderErrors(header, _data.Count % 4);
            _data.Add(payload);

            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
