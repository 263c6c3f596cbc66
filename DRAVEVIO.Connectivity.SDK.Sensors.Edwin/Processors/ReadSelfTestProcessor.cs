/*
 * Reads a sensor's self-test entry over Bluetooth and decodes it into EdwinSelfTestData.
 * ExecuteAsync makes sure it has a firmware revision, either from the caller or by running a
 * nested firmware-read processor. It then does one read of the self-test characteristic. The
 * callback decodes the payload into a field, which ExecuteAsync then sends to listeners and
 * returns.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class ReadSelfTestProcessor : EdwinProcessor<String, EdwinSelfTestData, IReadSelfTestListener>
    {
        private EdwinSelfTestData _selfTest;
        private readonly ReadFirmwareRevisionProcessor _readFirmwareProcessor;
        private string _firmware;

        public ReadSelfTestProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareRevisionProcessor(transporter);
        }

        /// <summary>
        /// Read the self test entry on the device
        /// </summary>
        /// <returns>selftest entry</returns>
        protected override async Task<EdwinSelfTestData> ExecuteAsync(string firmware)
        {
            // A caller that already knows the firmware revision can pass it in and skip the extra
            // firmware read.
            _firmware = firmware;
            if (_firmware == null)
            {
                _firmware = await _readFirmwareProcessor.ExecuteCommandAsync(null, false);
                if (_firmware == null)
                {
                    ThrowErrorEvents(new EdwinError(EdwinErrorType.FirmwareCouldNotBeRead));
                }
            }

            // The callback runs during this read and sets _selfTest before the listeners are
            // notified.
            await Transporter.ReadFromCharacteristicAsync(Characteristics.SelfTest, OnDataReceivedAsync, this);
            Listeners.DispatchEvents(p => p.OnSelfTestRead(_selfTest));
            return _selfTest;
        }

        /// <summary>
        /// OnDataReceivedAsync event handler for ReadSelfTest
        /// </summary>
        /// <param name="data"></param>
        /// <returns>True if more data has to be processed</returns>
        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            // The decoder gets the firmware string along with the raw bytes.
            _selfTest = EdwinDecoder.BuildSelfTest(data, _firmware);
            return Task.FromResult(false);
        }
    }
}
