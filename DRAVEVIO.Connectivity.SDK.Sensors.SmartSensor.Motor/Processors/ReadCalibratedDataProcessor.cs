/*
 * Reads the motor's calibrated data over Bluetooth. ExecuteAsync first reads the firmware version
 * through its own ReadFirmwareProcessor and raises an error event when there is none or it is
 * below 8.5. It then writes a start frame and waits for one notification. OnResponseAsync decodes
 * that notification into _data and sends a stop frame. If the device instead reports that the
 * motor is not calibrated, HandleCommandError sets _noCalibratedData and an empty _data. Those two
 * fields carry the outcome back to ExecuteAsync, which picks the listener event and returns _data.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors
{
    class ReadCalibratedDataProcessor : LvdauProcessor<object, SmartSensorCalibratedData, IReadCalibratedDataListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private bool _noCalibratedData;
        private SmartSensorCalibratedData _data;

        public ReadCalibratedDataProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<SmartSensorCalibratedData> ExecuteAsync(object data)
        {
            var firmwareVersion = await _readFirmwareProcessor.ExecuteCommandAsync();
            if (firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) {Code = Base.Processors.Errors.ErrorLvdau.ReadFirmwareFail});
            }

            // Both sides go through ToVersion, so the check compares parsed versions rather than
            // strings.
            if (firmwareVersion.ToVersion() < "8.5".ToVersion())
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.FeatureNotSupported));
            }

            byte[] sendData = SmartSensorRequestFactory.BuildStartProcessed(Base.Constants.Lvdau.FrameProcessedId.ReadCalibratedData, 0);
           
            
            // OnResponseAsync and HandleCommandError both write _data during this wait. So once it
            // returns, _data reflects whichever of them ran.
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnResponseAsync,this, 3);

            // _data stays as it was when neither a response nor the not-calibrated error arrived,
            // so listeners hear nothing in that case.
            if (_data != null)
            {
                //if commadn error just return empty calibdata and dispatch event.
                if (_noCalibratedData == false)
                    Listeners.DispatchEvents(p => p.OnCalibratedDataRead(_data));
                else
                    Listeners.DispatchEvents(p=>p.OnCalibratedDataNotSet());
            }
            

            return _data;
        }

        private async Task<bool> OnResponseAsync(byte[] data)
        {                     
            // The first three bytes of the notification are dropped, and only the rest is decoded.
            _data = SmartSensorMotorDecoder.BuildCalibratedData(data.Skip(3).ToArray());
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            return false;
        }

        /// <summary>
        /// Only MotorNotCalibrated is turned into a result: an empty data object flagged as not
        /// set, returning true. Every other error code returns false.
        /// </summary>
        protected override bool HandleCommandError(CommandError commandError, byte[] data)
        {
            if (commandError.Code == Base.Processors.Errors.ErrorLvdau.MotorNotCalibrated)
            {
                _noCalibratedData = true;
                _data = new SmartSensorCalibratedData();
                return true;
            }

            return false;
        }
    }
}
