/*
 * Supplies the two hooks the shared config reader needs for the generic machine sensor: the
 * payload size for a given firmware version, and the conversion of the received bytes into a tag
 * config. Both delegate to helpers, so this class holds no state of its own.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Processors
{
    internal class ReadConfigProcessor : ReadConfigProcessorBase
    {
        public ReadConfigProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// GenericMachineDecoder reads the fields in a fixed order and checks the trailing CRC, so
        /// data must follow that exact layout.
        /// </summary>
        protected override SmartSensorTagConfig BuildTagConfig(byte[] data, string firmwareVersion)
        {
            return GenericMachineDecoder.BuildTagConfig(data, firmwareVersion);
        }

        protected override int GetTagConfigSize(string fw)
        {
            return SensorParameters.GetTagConfigSize(fw);
        }
    }
}
