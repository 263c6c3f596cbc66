/*
 * Runs a raw trend read as one awaited command and returns its bytes. ExecuteAsync registers this
 * instance as a listener on an inner ReadRawTrendProcessor, starts it with IsSmartSensor false,
 * then waits on _isCompleted. The trend callbacks pass start, progress and result events on to
 * this processor's own listeners. The end, error and fail callbacks complete _isCompleted, which
 * lets ExecuteAsync return _result.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    // wrapper for readrawtrendprocessor
    // this is used for read raw data service
    internal class ReadRawDataProcessor: SmartSensorProcessor<object, byte[], IReadRawDataListener>, IReadRawTrendListener
    {
        /// <summary>
        /// Passed to the inner processor as its flag, so it expects 12296 bytes rather than 18444.
        /// </summary>
        private const bool IsSmartSensor = false;
        
        protected override byte CommandType { get; }
        
        private readonly ReadRawTrendProcessor _readRawTrendProcessor;
        /// <summary>
        /// Created once per instance and completed with TrySetResult, so only the first completion
        /// counts and any later await of this task finishes at once.
        /// </summary>
        private readonly TaskCompletionSource<bool> _isCompleted;
        private byte[] _result;

        public ReadRawDataProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readRawTrendProcessor = new ReadRawTrendProcessor(transporter);
            _isCompleted = new TaskCompletionSource<bool>();
        }

        #region Command
        
        protected override async Task<byte[]> ExecuteAsync(object param)
        {
            _readRawTrendProcessor.RegisterListener(this);

            await _readRawTrendProcessor.ExecuteCommandAsync(IsSmartSensor, false);

            await _isCompleted.Task;
            
            return _result;
        }
        
        #endregion

        #region IReadRawTrendListener implementations

        public void OnRawTrendStart()
        {
            Listeners.DispatchEvents(p =>
                p.OnEvent(SmartSensorReadRawDataEvents.ReadingRawDataEvent, null));
        }

        public void OnRawTrendProgress(int current, int total)
        {
            Listeners.DispatchEvents(p => p.OnReadRawDataProgress(current, total));
        }

        public void OnRawTrendEnd(byte[] result)
        {
            _result = result;
            Listeners.DispatchEvents(p => p.OnResult(_result));
            // TrySetResult leaves the task unchanged if OnError or OnFail already completed it.
            _isCompleted.TrySetResult(true);
        }

        public void OnError(Models.CommandError error)
        {
            ThrowErrorEvents(error);
            // Completing with false only ends the wait; the value is not read, and ExecuteAsync
            // returns _result as it stands.
            _isCompleted.TrySetResult(false);
        }

        public void OnFail(Exception exception)
        {
            ThrowFailEvents(exception);
            _isCompleted.TrySetResult(false);
        }

        #endregion
    }
}
