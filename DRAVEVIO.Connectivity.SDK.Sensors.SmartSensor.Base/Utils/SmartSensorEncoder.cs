/*
 * Converts a Base64 AID string back to bytes, the inverse of SmartSensorDecoder.DecodeAid.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils
{
    internal class SmartSensorEncoder
    {
        static internal byte[] DecodeAid(string data)
        {
            return Convert.FromBase64String(data);
        }
    }
}
