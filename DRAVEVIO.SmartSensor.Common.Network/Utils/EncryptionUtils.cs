/*
 * Encrypts and decrypts pass keys and sensor authentication IDs. Pass keys use a single fixed key.
 * Authentication IDs use a key chosen by sensor type, and sensor types without a key leave the ID
 * untouched. Null or empty input is returned as given.
 */
using System.Globalization;
using DRAVEVIO.SmartSensorCommon.Encryption;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.DataTransferObjects.Asset;
using System.Linq;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.AssetType;

namespace DRAVEVIO.SmartSensor.Common.Network.Utils
{
    public static class EncryptionUtils
    {
        internal static string EncryptPasskey(string passKey)
        {
            if (string.IsNullOrEmpty(passKey))
            {
                return passKey;
            }
            else
            {
                return EncryptionHelper.Encrypt(passKey, "<PASSKEY_ENCRYPTION_KEY>");
            }
        }

        internal static string DecryptPasskey(string encryptedPasskey)
        {
            if (string.IsNullOrEmpty(encryptedPasskey))
            {
                return encryptedPasskey;
            }
            else
            {
                return EncryptionHelper.Decrypt(encryptedPasskey, "<PASSKEY_ENCRYPTION_KEY>");
            }
        }

        /// <summary>
        /// Sensor types with no configured key get the ID back unchanged, for example any type
        /// other than WirelessMonitor, ServoRd or ExServoRd.
        /// </summary>
        internal static string EncryptAuthenticationId(int sensorTypeID, string authenticationID)
        {
            string encrytionKey = GetAidEncryptionKey(sensorTypeID);

            if (!string.IsNullOrEmpty(authenticationID) && !string.IsNullOrEmpty(encrytionKey))
            {
                return EncryptionHelper.Encrypt(authenticationID, encrytionKey);
            }
            else
            {
                return authenticationID;
            }
        }

        /// <summary>
        /// Decryption is skipped when there is no key, the input is empty, or the input parses as
        /// an integer. For example, "12345" comes back as it is, taken as a plain ID. A failed
        /// decryption returns null rather than throwing.
        /// </summary>
        public static string DecryptAuthenticationId(int sensorTypeID, string encryptedAid)
        {
            string encrytionKey = GetAidEncryptionKey(sensorTypeID);

            if(!string.IsNullOrEmpty(encrytionKey) && !string.IsNullOrEmpty(encryptedAid) && !IsNumeric(encryptedAid))
            {
                try
                {
                    return EncryptionHelper.Decrypt(encryptedAid, encrytionKey);
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                return encryptedAid;
            }
        }

        /// <summary>
        /// WirelessMonitor has its own key, ServoRd and ExServoRd share one, and every other type
        /// gets null.
        /// </summary>
        private static string GetAidEncryptionKey(int sensorTypeID)
        {
            string key = null;

            if (sensorTypeID == (int)SensorType.WirelessMonitor)
            {
                key = "<WIRELESS_MONITOR_AID_KEY>";
            }
            else if (sensorTypeID == (int)SensorType.ExServoRd || sensorTypeID == (int)SensorType.ServoRd)
            {
                key = "<SERVO_AID_KEY>";
            }

            return key;
        }

        /// <summary>
        /// NumberStyles.Any allows whitespace, a sign, thousands separators and a currency symbol,
        /// so " 1,000 " counts as numeric. Values outside the int range fail to parse and are
        /// therefore treated as encrypted.
        /// </summary>
        private static bool IsNumeric(string input)
        {
            int n;
            return int.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out n);
        }
    }
}
