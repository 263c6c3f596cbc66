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
    /// <summary>
    /// Writes the given time to the sensor's real-time clock.
    /// </summary>
    internal class WriteTimeProcessor : EdwinProcessor<long, bool, IWriteTimeListener>
    {
        private bool _result;

        public WriteTimeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(long time)
        {
            // Only the low 32 bits of time reach the sensor; see EncodeRtc.
            var data = EdwinEncoder.EncodeRtc(time);
            await Transporter.WriteToCharacteristicAsync(Characteristics.RealTimeClock, data, OnResultReceivedAsync, this);
            // Set to true by the write callback. If no confirmation arrives, that callback never
            // runs.
            return _result;
        }

        private Task<bool> OnResultReceivedAsync()
        {
            _result = true;
            Listeners.DispatchEvents(p => p.OnWriteTimeSuccess());

            return Task.FromResult(false);
        }
    }

    internal class WriteSettingsProcessor : EdwinProcessor<EdwinSettings, bool, IWriteSettingsListener>
    {
        /// <summary>
        /// The firmware is read before every settings write because the binary layout of the
        /// settings depends on the version.
        /// </summary>
        private readonly ReadFirmwareRevisionProcessor _readFirmwareRevisionProcessor;
        private bool _result;

        public WriteSettingsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareRevisionProcessor = new ReadFirmwareRevisionProcessor(transporter);
        }

        protected override async Task<bool> ExecuteAsync(EdwinSettings settings)
        {
            var firmwareVersion = await _readFirmwareRevisionProcessor.ExecuteCommandAsync();

            // A null version means the revision could not be read. Versions before 2019.04.03.2
            // are reported as not supporting settings.
            if (firmwareVersion == null)
                ThrowErrorEvents(new EdwinError(EdwinErrorType.FirmwareCouldNotBeRead));
            else if (firmwareVersion < FirmwareVersions.Ver2019_04_03_2)
                ThrowErrorEvents(new EdwinError(EdwinErrorType.FeatureNotSupported));

            // The string version is compared inside the encoder to choose between the 3.1.6 and
            // 3.2.4 layouts.
            var data = EdwinEncoder.EncodeSettings(firmwareVersion, settings);
            await Transporter.WriteToCharacteristicAsync(Characteristics.Settings, data, OnResultReceivedAsync, this);
            return _result;
        }

        private Task<bool> OnResultReceivedAsync()
        {
            _result = true;
            Listeners.DispatchEvents(p => p.OnSettingsWriteComplete());

            return Task.FromResult(false);
        }
    }
}
