/*
 * Reads one variable of one sensor module, where the reply may arrive over several notifications.
 * ExecuteAsync sizes a fresh collector for the variable, sends a read request built from the
 * module and variable values, and awaits the transporter. OnOnDataReceivedAsync gathers each chunk
 * and, once it sees the end-of-transmission chunk, decodes all gathered bytes into the string
 * result. Listeners are notified from ExecuteAsync after the await, not from the callback.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
	/// <summary>
	/// Implements the logic of reading a variable from the sensor.
	/// </summary>
    internal class ReadVariableProcessor : HandHeldProcessor<HandHeldReadVariableRequest, string, IReadVariableListener>
    {
        private string _result;

        private ByteArrayCollector _collector;

        public ReadVariableProcessor(BluetoothTransporter transporter) : base(transporter)
		{
		}

        protected override async Task<string> ExecuteAsync(HandHeldReadVariableRequest request)
        {
            // Creating a new collector on each call keeps bytes from an earlier read out of this
            // one.
            _collector = new ByteArrayCollector(request.Variable.GetSize());

            var sendData = HandHeldRequestFactory.BuildReadVariableRequest(request.Module.GetValue(), request.Variable.GetValue());

            await Transporter.WriteAndListenNotifyUntilCompletedAsync(sendData, OnOnDataReceivedAsync, this);

            Listeners.DispatchEvents(p => p.OnVariableReadSuccess(_result));

            return _result;
        }

        private Task<bool> OnOnDataReceivedAsync(byte[] data)
        {
            _collector.Collect(data.ToArray());

            var isEot = HandHeldDecoder.IsEot(data);
            if (isEot)
            {
                _result = HandHeldDecoder.DecodeVariable(_collector.GetData());

                // The callback returns false after the end-of-transmission chunk and true for each
                // earlier chunk. The EOT chunk is collected before the check, so it is part of the
                // decoded data.
                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }
    }
}
