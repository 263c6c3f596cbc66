using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors.WirelessHart;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors
{
    /// <summary>
    /// Fills the four WirelessHART settings through separate reads, run in the order listed.
    /// </summary>
    internal class ReadWHSettingsProcessor : CoMoProcessor<object, CoMoOGWirelessHartSettings, IReadWHSettingsListener>
    {
        private CoMoOGWirelessHartSettings _result;

        public ReadWHSettingsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<CoMoOGWirelessHartSettings> ExecuteAsync(object data)
        {
            // A new result on every call keeps values from an earlier run out. A step that does
            // not succeed leaves its field at its default.
            _result = new CoMoOGWirelessHartSettings();

            var flow = ProcessorFlow.Create(
                ProcessorTask.New(new ReadWHMacProcessor(Transporter), "ReadWHMac").OnSuccess(result => _result.WHMac = result),
                ProcessorTask.New(new ReadWHNetworkIDProcessor(Transporter), "ReadWHNetworkID").OnSuccess(result => _result.NetworkID = result),
                ProcessorTask.New(new ReadWHNetworkJoinKeyProcessor(Transporter), "ReadWHNetworkJoinKey").OnSuccess(result => _result.NetworkJoinKey = result),
                ProcessorTask.New(new ReadWHNetworkTagNameProcessor(Transporter), "ReadWHNetworkTagName").OnSuccess(result => _result.NetworkTagName = result));

            await flow.InvokeAsync(OnStepFail);

            Listeners.DispatchEvents(p => p.OndWHSettingsReadSuccess(_result));

            return _result;
        }

        /// <summary>
        /// The step key is the name given to the task, for example "ReadWHMac".
        /// </summary>
        private void OnStepFail(string stepKey, Exception exception)
        {
            Listeners.DispatchEvents(p => p.OnStepFail(stepKey, exception));
        }
    }
}
