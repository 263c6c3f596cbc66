/*
 * Motor-sensor variant of WriteConfigProcessorBase whose only override encodes the tag
 * configuration with the motor encoder, passing along the firmware version it is given.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors
{
    internal class WriteConfigProcessor : WriteConfigProcessorBase
    {
        public WriteConfigProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override byte[] EncodeWriteTagConfig(SmartSensorTagConfig config, string firmwareVersion)
        {
            return SmartSensorMotorEncoder.EncodeWriteTagConfig(config, firmwareVersion);
        }
    }
}
