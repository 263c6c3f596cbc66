using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Writes one calibration offset as a Patch request whose subtype is the offset type.
    /// </summary>
    internal class WriteCalibrationOffsetProcessor : CoMoProcessor<CoMoCalibrationOffset, bool, IWriteCalibrationOffsetListener>
    {
        public WriteCalibrationOffsetProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(CoMoCalibrationOffset data)
        {
            // MEMS accelerometer and magnetometer take the per-axis MEMSOffset. Other types take
            // the single Offset, and a null Offset is encoded as 0.
            var offset = data.SubType == CalibrationOffsetType.MEMSAccelerometer || data.SubType == CalibrationOffsetType.MEMSMagnetometer
                ? CoMoEncoder.EncodeCalibrationOffset(data.MEMSOffset)
                : CoMoEncoder.EncodeCalibrationOffset(data.Offset.GetValueOrDefault());
            var sendData = CoMoRequestFactory.BuildWriteRequest(offset, (byte)ServiceType.Patch, (byte)data.SubType);

            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnDataReceivedAsync, this);
            // Dispatched only after the single acknowledgement has been handled.
            Listeners.DispatchEvents(p => p.OnCalibrationOffsetWritten());
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            HandleHeaderErrors(header, 0, true);
            // False stops listening, since the acknowledgement is one notification.
            return Task.FromResult(false);
        }
    }
}
