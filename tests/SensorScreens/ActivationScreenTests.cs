using System;
using System.Linq;
using System.Threading;
using DRAVEVIO.Connectivity.SDK.Tests.Sdk;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.SensorActivation;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Simulation;
using Xunit;
using static DRAVEVIO.Connectivity.SDK.Tests.CoMo.CoMoDevices;

namespace DRAVEVIO.Connectivity.SDK.Tests.SensorScreens
{
    /// <summary>
    /// The menu's sensor activation: the sensor id leads to the methods its type offers; the phone scans for the sleeping sensor,
    /// which starts advertising once woken (shaken, flipped, clicked, NFC), and the app connects to it.
    /// </summary>
    [Collection("AppTests")]
    public class ActivationScreenTests : SensorScreenHost
    {
        [Theory]
        [InlineData(ActivationMethod.Vibration, typeof(IVibrationActivationPage), "[phone] Vibration: the phone vibrates")]
        [InlineData(ActivationMethod.ManualFlip, typeof(IFlipActivationPage), null)]
        public void ActivateSensor_SmartSensor_OffersVibrationAndFlipAndConnectsWhenTheSensorWakes(ActivationMethod method, Type page, string phone)
        {
            // The advertised name has no dash and ends with the method's enum value, so each
            // theory case gets its own sensor. Asleep removes it so the scan cannot find it until
            // Wake adds it.
            var sensor = Asleep(SdkTestHost.SmartSensor(Guid.NewGuid(), $"S7C000001600{(int)method}"));
            // The id is typed in the dashed form.
            var selection = (SensorActivationSelectionViewModel)OpenActivation($"S7C000001-600{(int)method}");
            // The list loads asynchronously; a SmartSensor offers exactly these two methods, in
            // this order.
            Until(() => selection.ActivationMethods?.Count == 2);
            Assert.Equal(new[] { ActivationMethod.Vibration, ActivationMethod.ManualFlip }, selection.ActivationMethods);
            selection.Commands["SelectActivationMethod"].Execute(method);
            selection.Commands["Done"].Execute(null);

            // Only vibration needs the start tap. Flip shows no phone message, so null skips that
            // check.
            Wake(sensor, page, tap: method == ActivationMethod.Vibration, phone);
        }

        [Fact]
        public void ActivateSensor_CoMo_GoesStraightToNfcAndConnectsWhenTheSensorWakes()
        {
            // A CoMo sensor skips method selection and goes straight to NFC.
            var sensor = Asleep(NewFormat("C0FFEE160008", 1, 1));
            OpenActivation("C0FFEE160008");

            Wake(sensor, typeof(INfcActivationPage), tap: true, "[phone] NFC: field on");
        }

        [Fact]
        public void ActivateSensor_Edwin_GoesStraightToButtonClickAndConnectsWhenTheSensorWakes()
        {
            var sensor = Edwin(16000001);
            OpenActivation("16000001");

            Wake(sensor, typeof(IButtonClickActivationPage), tap: false, null);
        }

        [Fact]
        public void ActivateSensor_TimeIsUpBeforeTheSensorWakes_FailsAndNoLongerLooksForIt()
        {
            var sensor = Edwin(16000002);
            OpenActivation("16000002");
            var activation = Page<IButtonClickActivationPage, SensorActivationViewModel>();
            Until(() => activation.ActivationStatus == ActivationStatus.Activating);

            // Time runs out before the sensor appears; it is added only afterwards.
            activation.Commands["TimeIsUp"].Execute(null);
            BleSimulation.Add(sensor);
            try
            {
                // Gives the app time to connect if it were still scanning; staying Failed and
                // unconnected shows it stopped.
                Thread.Sleep(3000);
                Assert.Equal(ActivationStatus.Failed, activation.ActivationStatus);
                Assert.Equal(typeof(IButtonClickActivationPage), Navigation.CurrentPage);
                Assert.NotEqual(DeviceState.Connected, sensor.State);
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }

        /// <summary>A sleeping Edwin bearing sensor: its serial (the activation id) is in the service data it advertises once clicked.</summary>
        private static SimulatedDevice Edwin(uint serial) => new SimulatedDevice(Guid.NewGuid(), "Edwin")
            .Advertise(AdvertisementRecordType.ManufacturerSpecificData, new byte[] { 0xA5, 0xA5 }.Concat(new byte[24]).ToArray())
            .Advertise(AdvertisementRecordType.ServiceData, new byte[] { 0x34, 0x12 }.Concat(BitConverter.GetBytes(serial)).ToArray());

        private static SimulatedDevice Asleep(SimulatedDevice sensor)
        {
            // Only removes the device from the simulation; the object is kept so Wake can add it
            // back.
            BleSimulation.Remove(sensor);
            return sensor;
        }

        /// <summary>From the menu's sensor activation the id typed in leads on to the next page.</summary>
        private object OpenActivation(string sensorId)
        {
            StartToAssetList();
            Menu("ActivateSensor");
            var qr = Page<ISensorActivationQrCodePage, SensorActivationQrCodeViewModel>();
            qr.SensorId = sensorId;
            qr.Commands["Continue"].Execute(null);
            // The page that follows the QR page depends on the sensor type, so the view model is
            // returned untyped.
            Until(() => Navigation.CurrentPage != typeof(ISensorActivationQrCodePage));
            return Navigation.CurrentViewModel;
        }

        /// <summary>The activation page scans for the sleeping sensor; woken, it advertises, the app connects and returns to the asset list.</summary>
        private void Wake(SimulatedDevice sensor, Type page, bool tap, string phone)
        {
            // The try also covers the wait for the page, so the sensor is removed whatever step
            // fails.
            try
            {
                Until(() => Navigation.CurrentPage == page);
                var activation = (SensorActivationViewModel)Navigation.CurrentViewModel;
                if (tap)
                    activation.Commands["StartActivation"].Execute(null);
                if (phone != null)
                    Shown(phone);
                Until(() => activation.ActivationStatus == ActivationStatus.Activating);
                Thread.Sleep(2000);   // the phone scans, the sleeping sensor is not found
                // Still Activating after 2 s shows that not finding the sensor does not end the
                // activation early.
                Assert.Equal(ActivationStatus.Activating, activation.ActivationStatus);

                // Adding the sensor makes it advertise, as if it had just been woken.
                BleSimulation.Add(sensor);
                Until(() => activation.ActivationStatus == ActivationStatus.Completed);
                Until(() => Navigation.CurrentPage == typeof(IAssetListPage));
            }
            finally
            {
                BleSimulation.Remove(sensor);
            }
        }
    }
}
