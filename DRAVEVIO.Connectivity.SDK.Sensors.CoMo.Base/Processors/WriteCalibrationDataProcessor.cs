/*
 * Writes a set of sensor calibration offsets to a CoMo device over Bluetooth as one sequenced
 * flow. ExecuteAsync stores the request and takes the firmware version from it, or reads it from
 * the device if absent. It stops with an error event when no version is found or the version is
 * below 5.3.3. Otherwise it builds a ProcessorFlow of seven steps, each driving its own
 * WriteCalibrationOffsetProcessor and reading its value from the shared _request field. Steps
 * report progress through DispatchState and failures through OnStepFail, and listeners get
 * OnCalibrationDataWritten once the flow's InvokeAsync returns.
 */
#region

using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;

#endregion

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class WriteCalibrationDataProcessor : CoMoProcessor<CoMoCalibrationData, bool, IWriteCalibrationDataListener>
    {
        /// <summary>
        /// Built once per instance on the same transporter, so every execution that needs a
        /// firmware read reuses it.
        /// </summary>
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        /// <summary>
        /// Held in a field because the step lambdas read it only when the flow evaluates them, so
        /// it must be assigned before the flow is created and invoked.
        /// </summary>
        private CoMoCalibrationData _request;
        private string _firmwareVersion;

        public WriteCalibrationDataProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<bool> ExecuteAsync(CoMoCalibrationData request)
        {
            _request = request;

            var firmwareVersion = _request.FirmwareVersion;

            // The device is queried only when the caller did not supply a version, which saves a
            // round trip when the version is already known.
            if (firmwareVersion == null)
            {
                firmwareVersion = await _readFirmwareProcessor.ExecuteCommandAsync();
            }
            _firmwareVersion = firmwareVersion;

            // Still null after the read means the device gave no version; the failure goes out as
            // an error event while the method itself returns true.
            if (_firmwareVersion == null)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
                return true;
            }

            // Both sides go through ToVersion before comparing, so "5.3.2" stops here with
            // FeatureNotSupported while "5.3.3" continues to the flow.
            if (_firmwareVersion.ToVersion() < "5.3.3".ToVersion())
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FeatureNotSupported));
                return true;
            }

            // Steps are passed in this sequence, and each factory call creates a fresh offset
            // processor, so no processor state carries over between steps.
            var flow = ProcessorFlow.Create(
                WriteBatteryVoltage(),
                WriteSkinTemperature(),
                WriteCPUTemperature(),
                WriteMEMSAccelerometer(),
                WriteMEMSMagnetometer(),
                WritePiezoAccelerometer(),
                WriteDigitalMicrophone());

            // OnStepFail receives the step key, which is the name string given to
            // ProcessorTask.New in each step method.
            await flow.InvokeAsync(OnStepFail);

            // Reached after InvokeAsync returns, including when ExecuteIf conditions left steps
            // out because their offsets were not set.
            Listeners.DispatchEvents(e => e.OnCalibrationDataWritten());
            return true;
        }

        /// <summary>
        /// Every step follows this shape: ExecuteIf gates on the request field, SetParameter builds
        /// the offset lazily from _request, IgnoreError lets a CoMoErrorCode.Invalid reply pass
        /// without failing the step, and OnBegin announces the step to listeners.
        /// </summary>
        private ProcessorTask WriteBatteryVoltage()
        {
            var processor = new WriteCalibrationOffsetProcessor(Transporter);

            return ProcessorTask.New<CoMoCalibrationOffset, bool, IWriteCalibrationOffsetListener, CoMoError>(
                    processor, "WriteBatteryVoltage")
                .ExecuteIf(() => _request.BatteryVoltageOffset.HasValue)
                .SetParameter(() => new CoMoCalibrationOffset
                {
                    SubType = CalibrationOffsetType.BatteryVoltage,
                    Offset = _request.BatteryVoltageOffset
                })
                .IgnoreError(error => error.CommandErrorCode == CoMoErrorCode.Invalid)
                .OnBegin(() => DispatchState(CoMoWriteCalibrationDataEvents.WritingBatteryVoltageOffset));
        }

        /// <summary>
        /// Same shape as the battery step, tagged with the SkinTemperature sub-type and reading the
        /// nullable skin temperature offset.
        /// </summary>
        private ProcessorTask WriteSkinTemperature()
        {
            var processor = new WriteCalibrationOffsetProcessor(Transporter);

            return ProcessorTask.New<CoMoCalibrationOffset, bool, IWriteCalibrationOffsetListener, CoMoError>(
                    processor, "WriteSkinTemperature")
                .ExecuteIf(() => _request.SkinTemperatureOffset.HasValue)
                .SetParameter(() => new CoMoCalibrationOffset
                {
                    SubType = CalibrationOffsetType.SkinTemperature,
                    Offset = _request.SkinTemperatureOffset
                })
                .IgnoreError(error => error.CommandErrorCode == CoMoErrorCode.Invalid)
                .OnBegin(() => DispatchState(CoMoWriteCalibrationDataEvents.WritingSkinTemperatureOffset));
        }

        /// <summary>
        /// Same shape, with the CPUTemperature sub-type and the nullable CPU temperature offset.
        /// </summary>
        private ProcessorTask WriteCPUTemperature()
        {
            var processor = new WriteCalibrationOffsetProcessor(Transporter);

            return ProcessorTask.New<CoMoCalibrationOffset, bool, IWriteCalibrationOffsetListener, CoMoError>(
                    processor, "WriteCPUTemperature")
                .ExecuteIf(() => _request.CPUTemperatureOffset.HasValue)
                .SetParameter(() => new CoMoCalibrationOffset
                {
                    SubType = CalibrationOffsetType.CPUTemperature,
                    Offset = _request.CPUTemperatureOffset
                })
                .IgnoreError(error => error.CommandErrorCode == CoMoErrorCode.Invalid)
                .OnBegin(() => DispatchState(CoMoWriteCalibrationDataEvents.WritingCPUTemperatureOffset));
        }

        /// <summary>
        /// MEMS steps carry an object in MEMSOffset rather than a scalar Offset, so the gate is a
        /// null check instead of HasValue.
        /// </summary>
        private ProcessorTask WriteMEMSAccelerometer()
        {
            var processor = new WriteCalibrationOffsetProcessor(Transporter);

            return ProcessorTask.New<CoMoCalibrationOffset, bool, IWriteCalibrationOffsetListener, CoMoError>(
                    processor, "WriteMEMSAccelerometer")
                .ExecuteIf(() => _request.MEMSAccelerometer != null)
                .SetParameter(() => new CoMoCalibrationOffset
                {
                    SubType = CalibrationOffsetType.MEMSAccelerometer,
                    MEMSOffset = _request.MEMSAccelerometer
                })
                .IgnoreError(error => error.CommandErrorCode == CoMoErrorCode.Invalid)
                .OnBegin(() => DispatchState(CoMoWriteCalibrationDataEvents.WritingMEMSAccelerometerOffset));
        }

        /// <summary>
        /// Same as the accelerometer step but with the MEMSMagnetometer sub-type and its own
        /// progress event.
        /// </summary>
        private ProcessorTask WriteMEMSMagnetometer()
        {
            var processor = new WriteCalibrationOffsetProcessor(Transporter);

            return ProcessorTask.New<CoMoCalibrationOffset, bool, IWriteCalibrationOffsetListener, CoMoError>(
                    processor, "WriteMEMSMagnetometer")
                .ExecuteIf(() => _request.MEMSMagnetometer != null)
                .SetParameter(() => new CoMoCalibrationOffset
                {
                    SubType = CalibrationOffsetType.MEMSMagnetometer,
                    MEMSOffset = _request.MEMSMagnetometer
                })
                .IgnoreError(error => error.CommandErrorCode == CoMoErrorCode.Invalid)
                .OnBegin(() => DispatchState(CoMoWriteCalibrationDataEvents.WritingMEMSMagnetometerOffset));
        }

        /// <summary>
        /// Scalar step like the battery one, using the PiezoAccelerometer sub-type.
        /// </summary>
        private ProcessorTask WritePiezoAccelerometer()
        {
            var processor = new WriteCalibrationOffsetProcessor(Transporter);

            return ProcessorTask.New<CoMoCalibrationOffset, bool, IWriteCalibrationOffsetListener, CoMoError>(
                processor, "WritePiezoAccelerometer").ExecuteIf(() => _request.PiezoAccelerometerOffset.HasValue)
                .SetParameter(() => new CoMoCalibrationOffset
                {
                    SubType = CalibrationOffsetType.PiezoAccelerometer,
                    Offset = _request.PiezoAccelerometerOffset
                })
                .IgnoreError(error => error.CommandErrorCode == CoMoErrorCode.Invalid)
                .OnBegin(() => DispatchState(CoMoWriteCalibrationDataEvents.WritingPiezoAccelerometerOffset));
        }

        /// <summary>
        /// Final step in the flow, sending the digital microphone offset under its own sub-type.
        /// </summary>
        private ProcessorTask WriteDigitalMicrophone()
        {
            var processor = new WriteCalibrationOffsetProcessor(Transporter);

            return ProcessorTask.New<CoMoCalibrationOffset, bool, IWriteCalibrationOffsetListener, CoMoError>(
                    processor, "WriteDigitalMicrophone")
                .ExecuteIf(() => _request.DigitalMicrophoneOffset.HasValue)
                .SetParameter(() => new CoMoCalibrationOffset
                {
                    SubType = CalibrationOffsetType.DigitalMicrophone,
                    Offset = _request.DigitalMicrophoneOffset
                })
                .IgnoreError(error => error.CommandErrorCode == CoMoErrorCode.Invalid)
                .OnBegin(() => DispatchState(CoMoWriteCalibrationDataEvents.WritingDigitalMicrophoneOffset));
        }

        /// <summary>
        /// Passed to InvokeAsync as the failure callback; it forwards the step key and exception to
        /// every listener unchanged.
        /// </summary>
        private void OnStepFail(string stepKey, Exception exception)
        {
            Listeners.DispatchEvents(e => e.OnStepFail(stepKey, exception));
        }

        /// <summary>
        /// Bridges each step's OnBegin to listener OnEvent; callers pass
        /// CoMoWriteCalibrationDataEvents values, which this method takes as FlowEventType.
        /// </summary>
        private void DispatchState(FlowEventType eventType)
        {
            Listeners.DispatchEvents(p => p.OnEvent(eventType));
        }
    }
}
