/*
 * Turns an error byte reported by the sensor into a CommandError that carries an error type and a
 * numeric code. From looks the byte up in a static table and keeps the raw byte as SensorValue; a
 * byte missing from the table falls back to the table's first entry.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Errors
{
    internal class ErrorAuth
    {
        public const int AuthenticationFailed = 100;
        public const int SensorInactive = 101;
        public const int Prohibited = 102;

        private static readonly IDictionary<byte, (CommandErrorType, int)> _sensorErrorsDict = new Dictionary<byte, (CommandErrorType, int)>
        {
            { 0x01, Create(CommandErrorType.Auth, AuthenticationFailed) },
            { 0x02, Create(CommandErrorType.Hardware, ErrorHardware.FlashWrite) },
            { 0x03, Create(CommandErrorType.Hardware, SensorInactive) }
        };

        /// <summary>
        /// Example: byte 0x02 gives a Hardware error with code 202 (ErrorHardware.FlashWrite) and
        /// SensorValue 0x02.
        /// </summary>
        public static CommandError From(byte sensorValue)
        {
            var (errorType, errorCode) = GetErrorInfo(sensorValue);
            return new CommandError(errorType) { Code = errorCode, SensorValue = sensorValue };
        }

        private static (CommandErrorType, int) GetErrorInfo(byte sensorValue)
        {
            // An unknown byte does not throw. It gets the first entry the dictionary enumerates,
            // and the original byte is still kept as SensorValue.
            if (_sensorErrorsDict.ContainsKey(sensorValue))
                return _sensorErrorsDict[sensorValue];
            else return _sensorErrorsDict.First().Value;
        }

        private static (CommandErrorType, int) Create(CommandErrorType errorType, int code)
        {
            return (errorType, code);
        }
    }
}
