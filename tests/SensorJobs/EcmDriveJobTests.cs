using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Configurations;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorJobs
{
    /// <summary>
    /// ECM drive jobs over the drive's ASCII frames ('$' request / '%' reply, address 55, command, data, checksum, CR).
    /// </summary>
    [Collection("Sdk")]
    public class EcmDriveJobTests
    {
        // drive id 0x1234, software 0x0203, power unit 1, rating 7.50, serial, 50 Hz, 400 V, 16.5 A, 1450 rpm, "PUMP 7" (the SDK drive test's nameplate)
        private static readonly string Nameplate = "1234" + "00CB" + "00" + "01" + "02EE" + "000C" + "0D80" + "004E" + "0385"
            + "0032" + "0190" + "00A5" + "05AA" + new string('0', 16) + string.Concat("PUMP 7".Select(c => ((int)c).ToString("X2"))).PadRight(64, '0');

        [Fact]
        public async Task ReadNameplateJob_ReturnsTheAppNameplateAndSoftwareVersionOfTheDrive()
        {
            var drive = Drive("12345678911");
            // The nameplate is read in four D0 pages, 00 to 03, each answering 32 of the 128 hex
            // characters of Nameplate.
            for (var i = 0; i < 4; i++)
                drive.Answer(Frame('$', "D0", i.ToString("X2")), Frame('%', "D0", i.ToString("X2") + Nameplate.Substring(i * 32, 32)));
            var callback = new SmartSensorJobTests.ReadNameplateCallback();

            await RunAsync<ReadNameplate.ISdkJob>(drive, new ReadNameplate.Parameter { ShowPopups = false }, callback);

            Assert.True(await callback.EndAsync(), callback.Message);
            // The software field 00CB is 203, reported as "2.03".
            Assert.Equal("2.03", callback.Result.FirmwareVersion);
            var nameplate = callback.Result.Nameplate.ToDictionary(p => p.AssetPropertyType, p => p.AssetPropertyValue);
            Assert.Equal(("400", "1450", "PUMP 7"), (nameplate["ECM_RatedVoltage"], nameplate["ECM_RatedSpeed"], nameplate["ECM_Descriptor"]));
        }

        [Fact]
        public async Task WriteTimeJob_SendsTheClockAndHourlyMeasurementPeriod()
        {
            // The answer is keyed on the frame head alone, because the rest of the request carries
            // the current time.
            var drive = Drive("12345678912").Answer(Encoding.ASCII.GetBytes("$55D1"), Frame('%', "D1", ""));
            var callback = new WriteTimeCallback();

            await RunAsync<WriteTime.ISdkJob>(drive, new WriteTime.Parameter { ShowPopups = false }, callback);

            Assert.True(await callback.EndAsync(), callback.Message);
            var frame = Encoding.ASCII.GetString(drive.Written.Single());
            // After "$55D1" and two more characters, eight hex digits hold Unix seconds, followed
            // by four hex digits of period: 0E10 is 3600 s, hourly.
            var seconds = Convert.ToUInt32(frame.Substring(7, 8), 16);
            Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - seconds, 0, 60);
            Assert.Equal("0E10", frame.Substring(15, 4));
        }

        private static async Task RunAsync<TJob>(SimulatedDevice drive, SdkJobParameterBase parameter, JobCallback callback)
            where TJob : DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils.ISdkJob
        {
            BleSimulation.Add(drive);
            try
            {
                // No passkey is passed, unlike the CoMo sensors.
                parameter.WithoutAsset = await JobHost.SensorAsync(EcmDriveDeviceType.Instance, drive.Id, SensorTypeKey.EcmDrive);
                Assert.NotNull(parameter.SensorInfo.DeviceID);
                _ = JobHost.Job<TJob>(SensorTypeKey.EcmDrive).ExecuteAsync(parameter, callback);
                await callback.EndAsync();
            }
            finally
            {
                BleSimulation.Remove(drive);
            }
        }

        /// <summary>A drive as it advertises: local name "DRV serial ECM" + checksum of its hex text; one service, one write/notify characteristic.</summary>
        private static SimulatedDevice Drive(string serial)
        {
            var head = Encoding.ASCII.GetBytes("DRV " + serial + "ECM");
            // The checksum starts at 8 and adds each character of the name's hex text, wrapping at
            // 256.
            byte checksum = 8;
            foreach (var c in BitConverter.ToString(head).Replace("-", string.Empty)) checksum += (byte)c;
            var drive = new SimulatedDevice(Guid.NewGuid(), "DRAVEVIO ECM")
                .Advertise(AdvertisementRecordType.CompleteLocalName, head.Concat(Encoding.ASCII.GetBytes(checksum.ToString("X2"))).ToArray());
            drive.AddService(Guid.Parse("49535343-FE7D-4AE5-8FA9-9FAFD205E455")).AddCharacteristic(Guid.Parse("49535343-1E4D-4BD9-BA61-23C647249616"), false, true, true);
            return drive;
        }

        private static byte[] Frame(char start, string command, string data)
        {
            // The sum covers everything after the start character, mod 256, and is sent as 255
            // minus the sum. "55D1" sums to 223, giving "20".
            var sum = ("55" + command + data).Sum(c => c) % 256;
            return Encoding.ASCII.GetBytes(start + "55" + command + data + (255 - sum).ToString("X2") + "\r");
        }

        private class WriteTimeCallback : JobCallback, WriteTime.ICallback
        {
            public void OnJobEnd(bool isSuccessful, string message) => End(isSuccessful, message);
        }
    }
}
