/*
 * Configures commissioning for MachSenseR sensors: adding a plant, mounting settings and
 * verification are all turned off, and a scanned QR code is turned into a sensor ID. A code that
 * is already a bare serial number is returned as it is. Any other code goes to the shared asset
 * utility, which extracts the serial number.
 */
using System.Linq;
using Xamarin.Essentials;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using Plugin.Geolocator;
using Microsoft.Extensions.Logging;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Utils
{
    public class SensorCommissioningMsr : SensorCommissioningDefault
    {
        private const int SerialNumberDigitLength = 7;
        public SensorCommissioningMsr() : base(SensorTypeKey.MachSenseR)
        {
        }
        public override bool IsAddPlantEnabled => false;

        public override bool IsMountingSettingsEnabled => false;
        
        public override bool IsVerificationRequired => false;

        public override string GetSensorIdFromQrCode(string qrCode)
        {
            if (IsSerialNumber(qrCode))
                return qrCode;

            return AssetUtils.GetAssetSerialNoFromQr(qrCode);
        }

        private bool IsSerialNumber(string serialNumber)
        {
            // The prefixes are distinct single letters, so at most one of them can match.
            var prefix = _serialNumberPrefixes.FirstOrDefault(p => serialNumber.StartsWith(p));
            if (prefix != null)
            {
                var serialNo = serialNumber.Substring(prefix.Length);
                // Example: "M1234567" matches prefix M and leaves seven digits, so it passes;
                // "M123456" (six digits), "M12345A7" (a letter) and "X1234567" (unknown prefix) do
                // not.
                return serialNo.Length == SerialNumberDigitLength && serialNo.All(char.IsDigit);
            }

            return false;
        }
        private static readonly string[] _serialNumberPrefixes = { "B", "P", "M"};
    }
}
