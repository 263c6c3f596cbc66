/*
 * Supplies the motor-specific steps to ReadConfigProcessorBase. Raw tag-config bytes are decoded
 * by SmartSensorMotorDecoder, and the config size comes from SensorParameters.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors
{
    class ReadConfigProcessor : ReadConfigProcessorBase
    {
        public ReadConfigProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override SmartSensorTagConfig BuildTagConfig(byte[] data, string firmwareVersion) => SmartSensorMotorDecoder.BuildTagConfig(data, firmwareVersion);

        /// <summary>
        /// The size is looked up from the firmware version string, so the expected config length
        /// can differ between firmware versions.
        /// </summary>
        protected override int GetTagConfigSize(string fw) => SensorParameters.GetTagConfigSize(fw);
    }
}
