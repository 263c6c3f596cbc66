/*
 * Decides how a CoMo sensor can be activated and recognises its ID, whether typed directly or
 * taken from a scanned QR code holding a URI.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using System.Globalization;
using System;
using System.Web;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Utils
{
    public class SensorActivationCoMo : ISensorActivation
    {
        private const int SensorIdMinLength = 10;
        private const int SensorIdMaxLength = 14;
        private const string SensorIdKey = "SN";

        private readonly INfcService _nfcService;

        public SensorActivationCoMo(SensorTypeKey sensorType, INfcService nfcService)
        {
            Key = sensorType;
            _nfcService = nfcService;
        }

        public SensorTypeKey Key { get; }
        /// <summary>
        /// NFC is the only method offered, and only when the NFC service reports support; otherwise
        /// the list is empty.
        /// </summary>
        public List<ActivationMethod> GetActivationMethods(string firwareVersion)
        {
            var result = new List<ActivationMethod>();

            if (_nfcService.IsSupported())
                result.Add(ActivationMethod.Nfc);

            return result;
        }

        /// <summary>
        /// Null fails through the null-conditional. An ID must start with 'C', be 10 to 14
        /// characters long and parse as hexadecimal: "C0A1B2C3D4" passes, "C0A1B2C3DZ" fails the
        /// parse, and "C0A1B2C3" is too short.
        /// </summary>
        public bool IsSensorIdMatching(string sensorId) => sensorId?.StartsWith('C') == true && sensorId.Length >= SensorIdMinLength && sensorId.Length <= SensorIdMaxLength && long.TryParse(sensorId, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _);

        public string GetSensorIdFromQrCode(string qrCode)
        {
            // Only an absolute, well-formed URI is considered, and the ID comes from its SN query
            // parameter. A missing parameter, or one failing IsSensorIdMatching, gives null.
            if (Uri.IsWellFormedUriString(qrCode, UriKind.Absolute))
            {
                var uri = new Uri(qrCode);
                var id = HttpUtility.ParseQueryString(uri.Query).Get(SensorIdKey);
                return IsSensorIdMatching(id) ? id : null;
            }
            return null;
        }
    }
}
