/*
 * Reads the sensor's firmware version. ExecuteAsync delegates the read of the SoftwareVersion
 * variable to a ReadVariableProcessor on the same transporter. It converts the returned value to a
 * version string with SALTDecoder, dispatches that string to listeners via OnFirmwareRead and
 * returns it to the caller.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Internal;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Internal;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    internal class ReadFirmwareProcessor : SALTProcessor<object, string, IReadFirmwareListener>
    {
        public ReadFirmwareProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<string> ExecuteAsync(object _)
        {
            var readVariableProcessor = new ReadVariableProcessor(Transporter);

            // The raw value returned here is passed unchanged to HexStringToFWVersion.
            var fwData = await readVariableProcessor.ExecuteCommandAsync(new SALTReadVariableRequest(SALTVariableType.SoftwareVersion));

            string fwVersion = SALTDecoder.HexStringToFWVersion(fwData);

            // Listeners receive the same decoded string that the method returns.
            Listeners.DispatchEvents(p => p.OnFirmwareRead(fwVersion));

            return fwVersion;
        }
    }
}
