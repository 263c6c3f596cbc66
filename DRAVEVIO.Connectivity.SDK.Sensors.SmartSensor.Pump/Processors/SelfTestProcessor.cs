/*
 * Adapts the shared self-test processor to the pump sensor: received bytes are decoded with the
 * pump decoder, and the self-test has a fixed size.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Utils;


namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors
{
    internal class SelfTestProcessor : SelfTestProcessorBase
    {
        public SelfTestProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override SmartSensorSelfTest BuildSelfTest(byte[] data, string firmwareVersion)
        {
            return PumpSensorDecoder.BuildSelfTest(data, firmwareVersion);
        }

        /// <summary>
        /// Returns 58 bytes for every firmware version; the fw argument is not used.
        /// </summary>
        protected override int GetSelfTestSize(string fw)
        {
            return 58;
        }
    }
}
