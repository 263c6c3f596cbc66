/*
 * Converts the error byte of an OTAU error reply into a CommandError in the Otau category. Sensor
 * bytes 0 to 9 map to codes of the same value. Any other byte falls back to the first entry, None,
 * with the raw byte kept in SensorValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Errors
{

    /// <summary>
    /// Provide all the list of OTAU process and it's error code
    /// </summary>
    public class ErrorOtau
    {
        public const Int32 None = 0;
        public const Int32 TrendInProgress = 1;
        public const Int32 SequenceMismatch = 2;
        public const Int32 ImageSizeError = 3;
        public const Int32 FlashWriteError = 4;
        public const Int32 InvalidSubcommand = 5;
        public const Int32 VerifyError = 6;
        public const Int32 FlashEraseError = 7;
        public const Int32 NotAuthenticated = 8;
        public const Int32 NoFlashloader = 9;
        /// <summary>
        /// Negative code with no table entry, so no sensor byte passed to From produces it.
        /// </summary>
        public const Int32 InvalidFirmwareFile = -1;

        /// <summary>
        /// Keys and codes coincide here, so byte 8 yields code 8, NotAuthenticated.
        /// </summary>
        private static readonly IDictionary<Byte, Tuple<CommandErrorType, int>> _sensorErrorsDict = new Dictionary<Byte, Tuple<CommandErrorType, int>>()
        {
            //OTAU
            {0, Create(CommandErrorType.Otau, None) },
            {1, Create(CommandErrorType.Otau, TrendInProgress) },
            {2, Create(CommandErrorType.Otau, SequenceMismatch) },
            {3, Create(CommandErrorType.Otau, ImageSizeError) },
            {4, Create(CommandErrorType.Otau, FlashWriteError) },
            {5, Create(CommandErrorType.Otau, InvalidSubcommand) },
            {6, Create(CommandErrorType.Otau, VerifyError) },
            {7, Create(CommandErrorType.Otau, FlashEraseError) },
            {8, Create(CommandErrorType.Otau, NotAuthenticated) },
            {9, Create(CommandErrorType.Otau, NoFlashloader) }
        };

        /// <summary>
        /// Initiate CommandError from sesnor value
        /// </summary>
        /// <returns>The from.</returns>
        /// <param name="sensorValue">Sensor value.</param>
        public static CommandError From(Byte sensorValue)
        {
            // For example, byte 6 yields Otau code 6, VerifyError. Byte 42 yields code 0 with
            // SensorValue 42.
            Tuple<CommandErrorType, int> errorInfo = GetErrorInfo(sensorValue);
            return new CommandError(errorInfo.Item1)
            {
                Code = errorInfo.Item2,
                SensorValue = sensorValue
            };
        }

        /// <summary>
        /// Gets the error info with sensor value
        /// </summary>
        /// <returns>The error info.</returns>
        /// <param name="sensorValue">Sensor value.</param>
        private static Tuple<CommandErrorType, int> GetErrorInfo(byte sensorValue)
        {
            // Unknown bytes take the first enumerated entry, key 0 in this table, which is filled
            // once in order and never modified.
            if (_sensorErrorsDict.ContainsKey(sensorValue))
                return _sensorErrorsDict[sensorValue];
            return _sensorErrorsDict.First().Value;
        }

        /// <summary>
        /// Helper that keeps the table entries short.
        /// </summary>
        private static Tuple<CommandErrorType, int> Create(CommandErrorType errorType, int code)
        {
            return new Tuple<CommandErrorType, int>(errorType, code);
        }
    }
}
