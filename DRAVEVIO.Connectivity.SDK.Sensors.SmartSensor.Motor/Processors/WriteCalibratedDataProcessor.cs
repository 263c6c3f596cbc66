/*
 * Sends a measured current to a motor sensor to write calibrated data, and returns the calibrated
 * data the sensor reports back. ExecuteAsync sends a start frame carrying the measured current and
 * waits for a single notification. OnRequestAsync decodes that notification and hands the result
 * to listeners and to ExecuteAsync through the _calibratedData field. A stop frame is then sent
 * and the stored value is returned.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors
{
    internal class WriteCalibratedDataProcessor : LvdauProcessor<float, SmartSensorCalibratedData, IWriteCalibratedDataListener>
    {
        #region Vars

        private SmartSensorCalibratedData _calibratedData;

        #endregion

        #region Constructor

        public WriteCalibratedDataProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        #endregion

        protected override async Task<SmartSensorCalibratedData> ExecuteAsync(float measuredCurrent)
        {
            var sendData = SmartSensorRequestFactory.BuildStartProcessed(Base.Constants.Lvdau.FrameProcessedId.WriteCalibratedData, measuredCurrent);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnRequestAsync, this, 3);

            // Stop oneshot write calibrated data
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            return _calibratedData;
        }

        private Task<bool> OnRequestAsync(byte[] data)
        {
            // The first three bytes of the notification are dropped, and only the remainder is
            // decoded as calibrated data.
            _calibratedData = SmartSensorMotorDecoder.BuildCalibratedData(data.Skip(3).ToArray());
            Listeners.DispatchEvents(p => p.OnCalibratedDataWriteSuccess(_calibratedData));

            // Returning false ends listening after this single reply.
            return Task.FromResult(false);
        }
    }
}
