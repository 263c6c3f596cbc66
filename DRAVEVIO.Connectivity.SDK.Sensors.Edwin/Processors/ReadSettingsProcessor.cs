/*
 * Reads the sensor's settings characteristic, but checks the firmware first. A nested processor
 * fetches the firmware revision, and only a version at or above the threshold leads to a
 * characteristic read. The read callback decodes the bytes into the _settings field using the
 * stored version, and listeners get OnSettingsRead once the read call completes. A missing or
 * older version raises an error event instead, and the method returns _settings without reading.
 */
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
    internal class ReadSettingsProcessor : EdwinProcessor<object, EdwinSettings, IReadSettingsListener>
    {
        /// <summary>
        /// Built on this processor's transporter, so the version query uses the same connection as
        /// the settings read.
        /// </summary>
        private readonly ReadFirmwareRevisionProcessor _readFirmwareRevisionProcessor;
        private EdwinSettings _settings;
        private string _firmwareVersion;

        public ReadSettingsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareRevisionProcessor = new ReadFirmwareRevisionProcessor(transporter);
        }

        protected override async Task<EdwinSettings> ExecuteAsync(object data)
        {
            // Kept in a field because the decode callback needs it to interpret the raw bytes.
            _firmwareVersion = await _readFirmwareRevisionProcessor.ExecuteCommandAsync();

            if (_firmwareVersion != null)
            {
                if (_firmwareVersion >= FirmwareVersions.Ver2019_04_03_2)
                {
                    await Transporter.ReadFromCharacteristicAsync(Characteristics.Settings, OnDataReceivedAsync, this);

                    // Dispatched after the awaited read, so listeners get the value the callback
                    // stored.
                    Listeners.DispatchEvents(p => p.OnSettingsRead(_settings));
                }
                else
                {
                    ThrowErrorEvents(new EdwinError(EdwinErrorType.FeatureNotSupported));
                }
            }
            else
            {
                ThrowErrorEvents(new EdwinError(EdwinErrorType.FirmwareCouldNotBeRead));
            }

            return _settings;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            // Replaces _settings on each call, decoded according to the version read at the start
            // of ExecuteAsync.
            _settings = EdwinDecoder.BuildSettings(_firmwareVersion, data);

            return Task.FromResult(false);
        }
    }
}
