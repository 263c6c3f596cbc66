/*
 * Describes how an Edwin sensor is activated and identified. Button click is the only activation
 * method for every firmware version. A sensor ID is an eight-digit string, entered directly or cut
 * from a fifteen-character QR code.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class SensorActivationEdwin : ISensorActivation
    {
        private const int SensorIdLength = 8;
        private const int QrCodeLength = 15;
        private const int SensorIdStartIndex = 7;

        public List<ActivationMethod> GetActivationMethods(string firwareVersion)
        {
            return new List<ActivationMethod>()
            {
                ActivationMethod.ButtonClick
            };
        }

        /// <summary>
        /// char.IsDigit accepts any Unicode decimal digit, not only 0 to 9.
        /// </summary>
        public bool IsSensorIdMatching(string sensorId)
        {
            return
                sensorId != null &&
                sensorId.All(char.IsDigit) &&
                sensorId.Length == SensorIdLength;
        }


        public string GetSensorIdFromQrCode(string qrCode)
        {
            string sensorId = string.Empty;
            // For a 15-character code, characters 7 to 14 form the ID, so "ABCDEFG12345678" yields
            // "12345678". Any other length leaves the empty string, which fails the check and
            // returns null. A null qrCode throws on Length.
            if (qrCode.Length == QrCodeLength)
                sensorId = qrCode.Substring(SensorIdStartIndex, SensorIdLength);
            return IsSensorIdMatching(sensorId) ? sensorId : null;
        }

        public SensorTypeKey Key => SensorTypeKey.Edwin;
    }
}
