/*
 * Reads the motor nameplate from the sensor in two stages. A start frame's single reply triggers
 * OnReadyAsync, which requests the processed nameplate data and listens until OnResponseAsync has
 * gathered NameplateSize payload bytes and decoded them. The fields are state shared by these
 * callbacks and by ExecuteAsync, which reads them after both listens return and dispatches either
 * OnNameplateRead or OnNoNameplateSet. A NameplateNotSet error reply becomes a placeholder
 * nameplate flagged NoNameplateSet, so callers get a non-null result in that case.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors
{
    internal class ReadNameplateProcessor : LvdauProcessor<object, SmartSensorNameplate, IReadNameplateListener>
    {
        private bool _noNameplateSet;
        private SmartSensorNameplate _nameplate;
        private ByteArrayCollector _collector;

        public ReadNameplateProcessor(BluetoothTransporter transporter) 
            : base(transporter)
        {
        }

        protected override async Task<SmartSensorNameplate> ExecuteAsync(object data)
        {
            // Both fields are cleared first because one instance may run more than once, as
            // ReadTrendOnDemandProcessor does with the instance it holds; otherwise values from an
            // earlier run would be dispatched.
            _noNameplateSet = false;
            _nameplate = null;
            var sendData = SmartSensorRequestFactory.BuildStartProcessed(Base.Constants.Lvdau.FrameProcessedId.NameplateRead, 0);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);

            // If neither a complete payload nor the not-set error arrived, the nameplate stays
            // null, nothing is dispatched and null is returned.
            if (_nameplate != null)
            {
                if (!_noNameplateSet)
                {
                    Listeners.DispatchEvents(p => p.OnNameplateRead(_nameplate));
                }
                else
                {
                    Listeners.DispatchEvents(p => p.OnNoNameplateSet(_nameplate));
                }                                    
            }
            return _nameplate;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            _collector = new ByteArrayCollector(Constants.SensorParameters.NameplateSize);

            var sendData = SmartSensorRequestFactory.BuildRequestFrame(Base.Constants.Lvdau.FrameType.ProcessedData, Base.Constants.Lvdau.FrameProcessedId.NameplateRead);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(sendData, OnResponseAsync, this, 3);

            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            // The first three bytes of each notification are dropped; only the remaining bytes
            // count toward NameplateSize.
            _collector.Collect(data.Skip(3).ToArray());

            // Once the payload is complete this returns false to end the listen; true keeps it
            // waiting for the next notification.
            if (_collector.IsComplete())
            {
                var bulkData = _collector.GetData();
                _nameplate = SmartSensorMotorDecoder.BuildNameplate(bulkData);

                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }

        protected override bool HandleCommandError(CommandError commandError, byte[] data)
        {
            // Only the not-set code returns true; every other code returns false and leaves the
            // state untouched.
            if (commandError.Code == Base.Processors.Errors.ErrorLvdau.NameplateNotSet)
            {
                _noNameplateSet = true;
                _nameplate = new SmartSensorNameplate {NoNameplateSet = true};
                return true;
            }
            return false;
        }
    }
}
