/*
 * Reads a full raw-data record by running two sub-reads in a fixed order: NB accelerometer data
 * first, then simultaneous data. ExecuteAsync picks a request builder based on hardware type,
 * computes the size of each part, then runs both processors through a ProcessorFlow. This class
 * registers itself as a listener on each sub-processor and turns their events into one combined
 * start, progress and end sequence. Progress from the second read is offset by the size of the
 * first. For example, with sizes 1000 and 500, simultaneous progress 200 is reported as 1200 of
 * 1500.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class ReadRawDataProcessor : CoMoProcessor<CoMoRawDataRequest, CoMoRawData, IReadRawDataListener>,
        IReadNBAccelerometerDataListener, ICoMoProcessorListener, IReadSimultaneousDataListener
    {
        /// <summary>
        /// Created once per instance and reused, so each execution overwrites the same object that
        /// was returned earlier.
        /// </summary>
        private readonly CoMoRawData _rawData;
        private byte[] _accelerometer2Data;
        private byte[] _simultaneousData;
        private int _accelerometer2DataSize;
        private int _simultaneousDataSize;
        private int _totalDataSize;

        public ReadRawDataProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _rawData = new CoMoRawData();
        }

        protected override async Task<CoMoRawData> ExecuteAsync(CoMoRawDataRequest request)
        {
            if (!CoMoSensorUtils.ValidateRawDataRequestParameters(request))
                ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidRequest));

            var isHighPerformance = Transporter.DeviceConnection.Device.HardwareType == "HighPerformance";

            // Only the exact hardware type string "HighPerformance" selects the high-performance
            // request layout.
            _rawData.RequestParameters = isHighPerformance
                ? CoMoRequestFactory.BuildHighPerformanceRawDataRequest(request)
                : CoMoRequestFactory.BuildStandardPerformanceRawDataRequest(request);

            _accelerometer2DataSize = CoMoSensorUtils.GetAccelerometerRawDataSize(_rawData.RequestParameters.Accelerometer2Request);
            _simultaneousDataSize = CoMoSensorUtils.GetSimultaneousRawDataSize(_rawData.RequestParameters.SimultaneousRequest);
            _totalDataSize = _accelerometer2DataSize + _simultaneousDataSize;

            // This order is required because progress offsets and the byte concatenation both
            // assume accelerometer data comes first.
            var flow = ProcessorFlow.Create(new[]
            {
                ReadNBAccelerometerData(),
                ReadSimultaneousData()
            });
            await flow.InvokeAsync();

            // The result is accelerometer bytes followed by simultaneous bytes, each set by its
            // task's OnSuccess callback.
            _rawData.Bytes = _accelerometer2Data.Concat(_simultaneousData).ToArray();
 
            Listeners.DispatchEvents(p => p.OnRawDataEnd(_rawData));
            return _rawData;
        }

        private IFlowTask ReadNBAccelerometerData()
        {
            var processor = new ReadNBAccelerometerProcessor(Transporter);
            processor.RegisterListener(this);
            // SetParameter takes a lambda, so the request is read from `_rawData` when the task
            // runs, after it is built above.
            return ProcessorTask.New(processor, "ReadNBAccelerometerData")
                .SetParameter(() => _rawData.RequestParameters.Accelerometer2Request)
                .OnSuccess((result) => _accelerometer2Data = result);
        }

        private IFlowTask ReadSimultaneousData()
        {
            var processor = new ReadSimultaneousDataProcessor(Transporter);
            processor.RegisterListener(this);
            return ProcessorTask.New(processor, "ReadSimultaneousData")
                .SetParameter(() => _rawData.RequestParameters.SimultaneousRequest)
                .OnSuccess((result) => _simultaneousData = result);
        }

        void IReadNBAccelerometerDataListener.OnReadNBAccelerometerDataStart()
        {
            // The combined start event is tied to the accelerometer read only, because it runs
            // first; the simultaneous start handler below is empty.
            Listeners.DispatchEvents(x => x.OnRawDataStart());
        }

        void IReadNBAccelerometerDataListener.OnReadNBAccelerometerDataProgress(int current, int total)
        {
            // The sub-processor's own total is ignored in favour of the combined size.
            Listeners.DispatchEvents(x => x.OnRawDataProgress(current, _totalDataSize));
        }

        void IReadNBAccelerometerDataListener.OnReadNBAccelerometerDataEnd(byte[] result) { }
        void IReadSimultaneousDataListener.OnReadSimultaneousDataStart() { }

        void IReadSimultaneousDataListener.OnReadSimultaneousDataProgress(int current, int total)
        {
            Listeners.DispatchEvents(x => x.OnRawDataProgress(_accelerometer2DataSize + current, _totalDataSize));
        }

        void IReadSimultaneousDataListener.OnReadSimultaneousDataEnd(byte[] result) { }
        /// <summary>
        /// Errors and failures from sub-processors are not relayed through these listener
        /// callbacks.
        /// </summary>
        public void OnError(CoMoError error) { }
        public void OnFail(System.Exception exception) { }
    }
}
