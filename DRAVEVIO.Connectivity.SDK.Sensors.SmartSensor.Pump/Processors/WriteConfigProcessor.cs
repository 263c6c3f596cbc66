/*
 * Adapts the shared config-writing processor to the pump sensor by encoding the tag configuration
 * with the pump encoder for the given firmware version; the base class does the transfer.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;


namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors
{
    internal class WriteConfigProcessor : WriteConfigProcessorBase
    {
        public WriteConfigProcessor(BluetoothTransporter transporter) : base(transporter) { }
        protected override byte[] EncodeWriteTagConfig(SmartSensorTagConfig config, string firmwareVersion)
        {
            return PumpSensorEncoder.EncodeWriteTagConfig(config, firmwareVersion);
        }
    }
}
