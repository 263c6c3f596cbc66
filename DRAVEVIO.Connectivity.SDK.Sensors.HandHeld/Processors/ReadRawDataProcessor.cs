/*
 * Collects a raw data set: one measurement-information read, followed by one raw-data read per
 * requested type, all run as a single ProcessorFlow over the shared transporter. Each raw-data
 * request takes its sampling frequency from the measurement information stored by the first step,
 * so that step must stay at the head of the list. Results accumulate in _result, which
 * ExecuteAsync recreates on each call and returns.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    internal class ReadRawDataProcessor
        : HandHeldProcessor<HandHeldRawDataSetRequest, HandHeldRawDataSetResponse, IReadRawDataListener>
    {
        private HandHeldRawDataSetResponse _result;

        public ReadRawDataProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            // Set on the passed transporter at construction and not reset here; the child
            // processors reuse this same Transporter.
            transporter.KeepListening = true;
        }

        protected override async Task<HandHeldRawDataSetResponse> ExecuteAsync(HandHeldRawDataSetRequest request)
        {
            _result = new HandHeldRawDataSetResponse();
            var taskList = new List<ProcessorTask> { GetMeasurementInfo() };
            taskList.AddRange(request.RawDataTypes.Select(p => GetMeasurementRawData(p)).ToList());
            var processFlow = ProcessorFlow.Create(taskList.ToArray());
            // No step-failure callback is passed to this flow.
            await processFlow.InvokeAsync(null);
            return _result;
        }

        private ProcessorTask GetMeasurementInfo()
        {
            var processor = new GetMeasurementInfoProcessor(Transporter);
            return ProcessorTask.New<object, HandHeldMeasurementInformation, Listeners.Common.IHandHeldListener, HandHeldError>(processor, nameof(GetMeasurementInfo))
                .OnSuccess((r) => _result.MeasurementInformation = r);
        }

        private ProcessorTask GetMeasurementRawData(HandHeldRawDataRequest request)
        {
            var processor = new GetMeasurementRawDataProcessor(Transporter);
            // Each response is stored under the RawDataType read from the response, not from the
            // request.
            return ProcessorTask.New<HandHeldRawDataRequest, HandHeldRawDataResponse, Listeners.Common.IHandHeldListener, HandHeldError>(processor, nameof(GetMeasurementRawData))
                .SetParameter(() =>
                {
                    // The parameter is built lazily in this lambda, so the frequency lookup sees
                    // the MeasurementInformation stored by the earlier info step; it also
                    // overwrites SamplingFrequency on the caller's request object.
                    request.SamplingFrequency = GetSamplingFrequencyByRawDataType(request.RawDataType);
                    return request;
                })
                .OnSuccess((r) => _result.RawDataSet[r.RawDataType] = r);
        }

        /// <summary>
        /// Maps a raw data type to its frequency field; for example, MagnetometerM1M2 returns
        /// MagnetometerFrequencyM1M2, and any type not listed yields 0.
        /// </summary>
        private float GetSamplingFrequencyByRawDataType(HandHeldRawDataType rawDataType)
        {
            switch (rawDataType)
            {
                case HandHeldRawDataType.HighendAccelerometerM1:
                    return _result.MeasurementInformation.HighendAccFrequencyM1;
                case HandHeldRawDataType.HighendAccelerometerM2:
                    return _result.MeasurementInformation.HighendAccFrequencyM2;
                case HandHeldRawDataType.MagnetometerM1M2:
                    return _result.MeasurementInformation.MagnetometerFrequencyM1M2;
                case HandHeldRawDataType.LowendAccelerometerM1M2:
                    return _result.MeasurementInformation.LowendAccFrequencyM1M2;
                case HandHeldRawDataType.TachoM0:
                    return _result.MeasurementInformation.TachoFrequency;
                default: return 0;
            }
        }
    }
}
