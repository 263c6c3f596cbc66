/*
 * Finds the "AuthenticationID" sensor property and decrypts its value with the key for the given
 * sensor type.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.Network.Utils
{
    public static class SensorPropertyUtils
    {
        public static string GetAuthenticationId(SensorType sensorType, IEnumerable<SensorPropertyValueResponse> sensorProperties)
        {
            // A null collection or a missing property gives a null ID, which is passed on and
            // returned as null. Every property must have a non-null PropertyKey.
            var aid = sensorProperties?.FirstOrDefault(p => p.PropertyKey.Equals("AuthenticationID"))?.PropertyValue?.ToString();
            return EncryptionUtils.DecryptAuthenticationId((int)sensorType, aid);
        }
    }
}
