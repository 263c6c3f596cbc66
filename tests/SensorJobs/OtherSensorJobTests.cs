using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Simulation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorJobs
{
    [Collection("Sdk")]
    public class OtherSensorJobTests
    {
        [Fact]
        public async Task AmbientLoadMeasurementsJob_ReturnsTheAdvertisedTemperatureAndHumidityAsMeasurement()
        {
            // Eddystone prefix, ambient sensor UID, 1 byte, MAC, humidity, temperature (as the SDK ambient test advertises)
            var sensor = new SimulatedDevice(Guid.NewGuid(), "Ambient")
                .Advertise(AdvertisementRecordType.ServiceData, Hex.ToBytes("AAFE2000 1000800000805F9B0131 00 A1B2C3D4E6 70 66"));
            // Removed in finally, so a failed assertion does not leave the device advertising for
            // later tests.
            BleSimulation.Add(sensor);
            var callback = new LoadMeasurementsCallback();
            try
            {
                var info = await JobHost.SensorAsync(AmbientSensorDeviceType.Instance, sensor.Id, SensorTypeKey.Ambient);
                var asset = new AssetExtendedResponse { AssetID = 7, UniqueID = "asset-7", DeviceID = info.DeviceID, SensorTypeKey = SensorTypeKey.Ambient };
                _ = JobHost.Job<LoadMeasurements.ISdkJob>(SensorTypeKey.Ambient).ExecuteAsync(new LoadMeasurements.Parameter { Asset = asset, ShowPopups = false }, callback);

                Assert.True(await callback.EndAsync(), callback.Message);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }

            // InvariantCulture makes a value like "23.16" parse the same under any host culture.
            var values = callback.Result.MeasurementData.TrendData.Single().TrendValues.ToDictionary(v => v.MeasurementTypeCode, v => double.Parse(v.Value, System.Globalization.CultureInfo.InvariantCulture));
            // With 0x66 = 102: 175.72 × 102 / 256 − 46.85 ≈ 23.16.
            Assert.Equal(175.72 * 0x66 * 256 / 65536 - 46.85, values["AmbientTemperature"], 3);
            // With 0x70 = 112: 125 × 112 / 256 − 6 = 48.6875.
            Assert.Equal(125d * 0x70 * 256 / 65536 - 6, values["AmbientHumidity"], 3);
            // The asset ID passed in must come back on the measurement data.
            Assert.Equal(7, callback.Result.MeasurementData.AssetID);
        }

        [Fact]
        public async Task SmartHmiReadSensorValuesJob_ReturnsTheAdvertisedConfigurationAsSensorFeatures()
        {
            // identification record: device id 0x04, protocol HART (1) / type pressure (2), model TTx200 (2); then a measurement record
            var measurement = new byte[] { 0xBD, 0x06 }.Concat(Enumerable.Repeat(BitConverter.GetBytes(1f).Concat(new byte[] { 253 }), 4).SelectMany(b => b))
                .Concat(new byte[] { 1, 0, 0, 0, 2, 0, 0 }).ToArray();
            // The identification record is advertised before the measurement record. The
            // measurement record holds 2 header bytes, four 5-byte groups (float 1.0 plus 253),
            // then 7 bytes: 29 bytes in all.
            var sensor = new SimulatedDevice(Guid.NewGuid(), "DRAVEVIO-HMI0043")
                .Advertise(AdvertisementRecordType.ManufacturerSpecificData, Hex.ToBytes("BD06 04 21 02"))
                .Advertise(AdvertisementRecordType.ManufacturerSpecificData, measurement);
            BleSimulation.Add(sensor);
            var callback = new ReadSensorValuesCallback();
            try
            {
                var info = await JobHost.SensorAsync(SmartHMIDeviceType.Instance, sensor.Id, SensorTypeKey.SmartHMI);
                _ = JobHost.Job<ReadSensorValues.ISdkJob>(SensorTypeKey.SmartHMI).ExecuteAsync(new ReadSensorValues.Parameter { WithoutAsset = info, ShowPopups = false }, callback);

                Assert.True(await callback.EndAsync(), callback.Message);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }

            var features = callback.Result.SensorFeatures.Features.ToDictionary(f => f.FeatureKey, f => Convert.ToInt32(f.FeatureValue));
            // Each feature must equal the numeric enum value after Convert.ToInt32.
            Assert.Equal((int)SmartHMIMeasurementProtocol.HART, features["Protocol"]);
            Assert.Equal((int)SmartHMIMeasurementType.Pressure, features["Measurement"]);
            Assert.Equal((int)SmartHMIDeviceModelType.TTx200, features["DeviceModel"]);
        }

        internal class ReadSensorValuesCallback : JobCallback, ReadSensorValues.ICallback
        {
            public ReadSensorValues.Result Result { get; private set; }

            public void OnStatusChanged(string status) { }

            /// <summary>
            /// Result is stored before End, so it is already set when EndAsync returns.
            /// </summary>
            public void OnJobEnd(bool isSuccessful, string message, ReadSensorValues.Result result)
            {
                Result = result;
                End(isSuccessful, message);
            }
        }

        internal class LoadMeasurementsCallback : JobCallback, LoadMeasurements.ICallback
        {
            public LoadMeasurements.Result Result { get; private set; }

            public void OnJobStatusChanged(string status) { }

            public void OnJobEnd(bool isSuccessful, string message, LoadMeasurements.Result result)
            {
                Result = result;
                End(isSuccessful, message);
            }

            /// <summary>
            /// Battery, self-test and on-demand notifications are ignored; only OnJobEnd completes
            /// the callback.
            /// </summary>
            public void OnBatteryRead(DRAVEVIO.SmartSensor.Common.DataModels.Requests.SensorFeatureRequest batteryFeature) { }

            public void OnSelfTestComplete(DRAVEVIO.SmartSensor.Common.DataModels.Requests.SensorFeatureRequest selfTestFeature) { }

            public void OnMeasurementOnDemandComplete(bool successful) { }

            public void OnBatteryMatrixRead(DRAVEVIO.SmartSensor.Common.DataModels.Requests.SensorFeatureRequest batteryMatrixFeature) { }
        }
    }
}
