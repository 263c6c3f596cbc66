/*
 * Numeric codes 200 to 205 for hardware errors. ErrorAuth uses FlashWrite as the code for sensor
 * error byte 0x02.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Errors
{
    internal class ErrorHardware
    {
        public const int FlashErase = 200;
        public const int FlashFail = 201;
        public const int FlashWrite = 202;
        public const int NoFlashLoaded = 203;
        public const int RtcFail = 204;
        public const int SensorHardware = 205;
    }
}
