/*
 * Writes an encoded nameplate to a motor sensor in chunks and returns true once all of its bytes
 * have been sent. ExecuteAsync encodes the nameplate, wraps the bytes in a NameplateWriter that
 * tracks how many have been sent, and sends a nameplate-write start frame. The notification that
 * answers it triggers OnResponseAsync, which sends one chunk per call and calls itself until the
 * writer is complete. OnDoneAsync then sends the stop frame, sets the result and notifies
 * listeners.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors
{
    internal class WriteNameplateProcessor : LvdauProcessor<SmartSensorNameplate, bool, IWriteNameplateListener>
    {
        #region Vars

        /// <summary>
        /// Stays false unless OnDoneAsync runs.
        /// </summary>
        private bool _result;
        private NameplateWriter _writer;

        #endregion

        #region Constructor

        public WriteNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        #endregion

        protected override async Task<bool> ExecuteAsync(SmartSensorNameplate nameplate)
        {
            var nameplateBytes = SmartSensorMotorEncoder.EncodeNameplate(nameplate);
            _writer = new NameplateWriter(nameplateBytes);

            var sendData = SmartSensorRequestFactory.BuildStartProcessed(Base.Constants.Lvdau.FrameProcessedId.NameplateWrite, 0);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnRequestAsync, this, 2);

            return _result;
        }

        private async Task<bool> OnRequestAsync(byte[] data)
        {
            await OnResponseAsync();
            return false;
        }

        private async Task OnResponseAsync()
        {
            if (_writer.IsComplete())
            {
                await OnDoneAsync();
            }
            else
            {
                var sendData = SmartSensorMotorRequestFactory.BuildWriteNameplateRequest(_writer);
                await Transporter.WriteAsync(sendData);
                // The count advances only after the request has been built and written, so each
                // request is built from the writer's state before this chunk.
                _writer.AddTxByteCount(_writer.GetNextTxByteCount());

                // Recursion depth equals the number of chunks, and no reply is awaited between
                // chunks; only WriteAsync is used.
                await OnResponseAsync();
            }
        }

        private async Task OnDoneAsync()
        {
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            _result = true;
            Listeners.DispatchEvents(p => p.OnNameplateWriteSuccess());
        }
    }
}
