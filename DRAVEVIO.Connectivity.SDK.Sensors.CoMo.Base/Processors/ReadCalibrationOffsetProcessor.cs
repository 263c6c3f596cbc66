/*
 * Reads one calibration offset from the sensor by writing a read request for the given offset type
 * to the device-config characteristic and awaiting a single notification. The notification
 * callback stores the payload in _buffer, and ExecuteAsync decodes that field only after the await
 * returns, so the two methods share it and must run in that order.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class ReadCalibrationOffsetProcessor : CoMoProcessor<CalibrationOffsetType, CoMoCalibrationOffset, IReadCalibrationOffsetListener>
    {
        private byte[] _buffer;

        public ReadCalibrationOffsetProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override async Task<CoMoCalibrationOffset> ExecuteAsync(CalibrationOffsetType subType)
        {
            byte[] sendData = CoMoRequestFactory.BuildReadRequest((byte)ServiceType.Patch, (byte)subType);
            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnDataReceivedAsync, this);

            var result = new CoMoCalibrationOffset()
            {
                SubType = subType
            };
            // Accelerometer and magnetometer types fill MEMSOffset and every other type fills
            // Offset, so only one of the two fields is set on the returned result.
            switch (subType)
            {
                case CalibrationOffsetType.MEMSAccelerometer:
                case CalibrationOffsetType.MEMSMagnetometer:
                    result.MEMSOffset = CoMoDecoder.BuildCalibrationMEMSOffset(_buffer);
                    break;
                default:
                    result.Offset = CoMoDecoder.BuildCalibrationOffset(_buffer);
                    break;
            }

            Listeners.DispatchEvents(e => e.OnCalibrationOffsetRead(result));
            return result;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // The header is checked against sequence 0 with the completion flag set, since one
            // notification carries the whole reply.
            HandleHeaderErrors(header, 0, true);
            _buffer = payload;
            return Task.FromResult(false);
        }
    }
}
