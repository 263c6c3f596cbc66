/*
 * Motor-sensor variant of SelfTestProcessorBase that decodes self-test bytes with the motor
 * decoder and looks up the expected self-test size for a firmware version in the Maintenance
 * constants.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Constants.Maintenance;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors
{
    internal class SelfTestProcessor : SelfTestProcessorBase
    {
        public SelfTestProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override Base.Models.SmartSensorSelfTest BuildSelfTest(byte[] data, string firmwareVersion)
        {
            return SmartSensorMotorDecoder.BuildSelfTest(data, firmwareVersion);
        }

        protected override int GetSelfTestSize(string fw)
        {
            return Maintenance.GetSelfTestSize(fw);
        }
    }
}
