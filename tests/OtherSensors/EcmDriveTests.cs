using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.OtherSensors
{
    public class EcmDriveTests
    {
        private static readonly Guid Service = Guid.Parse("49535343-FE7D-4AE5-8FA9-9FAFD205E455");
        private static readonly Guid Characteristic = Guid.Parse("49535343-1E4D-4BD9-BA61-23C647249616");

        // drive id 0x1234, software 0x0203, power unit 1, rating 7.50, serial 12-3456-78-901, 50 Hz, 400 V, 16.5 A, 1450 rpm, "PUMP 7"
        private static readonly string Nameplate = "1234" + "00CB" + "00" + "01" + "02EE" + "000C" + "0D80" + "004E" + "0385"
            + "0032" + "0190" + "00A5" + "05AA" + new string('0', 16)
            + string.Concat("PUMP 7".Select(c => ((int)c).ToString("X2"))).PadRight(64, '0');

        [Fact]
        public async Task ReadNameplate_ScannedDrive_DecodesTheFourParts()
        {
            var drive = Drive("12345678901");
            // Nameplate is 128 hex characters sent as four parts of 32; each reply echoes its part
            // number after the D0 command.
            for (var i = 0; i < 4; i++)
                drive.Answer(Request("D0", i.ToString("X2")), Reply("D0", i.ToString("X2") + Nameplate.Substring(i * 32, 32)));

            var (nameplate, listener) = await ReadNameplateAsync(drive, "12345678901");

            Assert.Null(listener.Error);
            Assert.Same(nameplate, listener.Read);
            // 0x1234 is 4660 in decimal.
            Assert.Equal("4660", nameplate.DriveId);
            // 0x00CB = 203 reads "2.03".
            Assert.Equal("2.03", nameplate.SoftwareVersion);
            // 0x02EE = 750 reads 7.50.
            Assert.Equal(7.5f, nameplate.PowerRating);
            // The fields 0x000C, 0x0D80, 0x004E and 0x0385 are 12, 3456, 78 and 901, joined
            // without dashes.
            Assert.Equal("12345678901", nameplate.SerialNumber);
            Assert.Equal(50, nameplate.MotorRatedFrequency);
            Assert.Equal(400, nameplate.MotorRatedVoltage);
            // 0x00A5 = 165 reads 16.5.
            Assert.Equal(16.5f, nameplate.MotorRatedCurrent);
            Assert.Equal(1450, nameplate.MotorRatedSpeed);
            Assert.Equal("PUMP 7", nameplate.Descriptor);
        }

        [Fact]
        public async Task ReadNameplate_ReplyWithWrongChecksum_ListenerGetsChecksumMismatch()
        {
            var drive = Drive("12345678902");
            var reply = Reply("D0", "00" + Nameplate.Substring(0, 32));
            // The last byte is CR, so this changes the checksum's second digit and the frame no
            // longer adds up.
            reply[reply.Length - 2] ^= 1;
            drive.Answer(Request("D0", "00"), reply);

            var (nameplate, listener) = await ReadNameplateAsync(drive, "12345678902");

            Assert.Null(nameplate);
            Assert.Equal(EcmErrorType.CheckSumMismatch, listener.Error.Type);
        }

        private static SimulatedDevice Drive(string serial)
        {
            // advertised local name record: 4 bytes, serial (11), 3 bytes, checksum of the hex text of the first 18 bytes
            var head = Encoding.ASCII.GetBytes("DRV " + serial + "ECM");
            byte checksum = 8;
            // Adding to a byte wraps modulo 256; the two hex digits appended make the record 20
            // bytes.
            foreach (var c in BitConverter.ToString(head).Replace("-", string.Empty)) checksum += (byte)c;
            var drive = new SimulatedDevice(Guid.NewGuid(), "DRAVEVIO ECM")
                .Advertise(AdvertisementRecordType.CompleteLocalName, head.Concat(Encoding.ASCII.GetBytes(checksum.ToString("X2"))).ToArray());
            drive.AddService(Service).AddCharacteristic(Characteristic, false, true, true);
            BleSimulation.Add(drive);
            return drive;
        }

        private static byte[] Request(string command, string data) => Frame('$', command, data);

        private static byte[] Reply(string command, string data) => Frame('%', command, data);

        /// <summary>
        /// ASCII frame: start, address "55", command, data, checksum (255 - sum of address, command and data, as 2 hex digits), CR.
        /// </summary>
        private static byte[] Frame(char start, string command, string data)
        {
            // For "55D000" the characters sum to 318, and 318 mod 256 = 62, so the checksum is 255
            // − 62 = 193 = "C1", giving "$55D000C1\r". The value is always 0 to 255, so always two
            // digits.
            var sum = ("55" + command + data).Sum(c => c) % 256;
            return Encoding.ASCII.GetBytes(start + "55" + command + data + (255 - sum).ToString("X2") + "\r");
        }

        private static async Task<(EcmDriveNameplate, NameplateListener)> ReadNameplateAsync(SimulatedDevice drive, string serial)
        {
            try
            {
                var device = await SdkTestHost.DiscoverAsync(EcmDriveDeviceType.Instance, drive.Id);
                // The discovered name is the serial from the advertised record, not the name
                // "DRAVEVIO ECM".
                Assert.Equal(serial, device.Name);
                var connection = await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(device);
                var listener = new NameplateListener();
                var nameplate = await connection.ExecuteCommandAsync(EcmDriveCommands.Instance.ReadNameplate, null, listener);
                await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(device);
                return (nameplate, listener);
            }
            finally
            {
                BleSimulation.Remove(drive);
            }
        }

        private class NameplateListener : IReadNameplateListener
        {
            public EcmDriveNameplate Read { get; private set; }
            public EcmError Error { get; private set; }
            public void OnNameplateRead(EcmDriveNameplate nameplate) => Read = nameplate;
            public void OnError(EcmError error) => Error = error;
            public void OnFail(Exception exception) => throw new Xunit.Sdk.XunitException("Command failed: " + exception);
        }
    }
}
