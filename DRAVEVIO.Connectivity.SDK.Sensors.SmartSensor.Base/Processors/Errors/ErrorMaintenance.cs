/*
 * Turns the error byte of a maintenance error reply into a CommandError in the Maintenance
 * category. The table maps sensor bytes 0 to 9 to codes of the same value, and maps byte 16 to
 * code 10. Any other byte falls back to the first entry, None, while the original byte stays
 * available in SensorValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Errors
{

    /// <summary>
    /// Provide all the list of Maintanance process and it's error code
    /// </summary>
    public class ErrorMaintenance
    {
        /// <summary>
        /// Codes equal the sensor byte only up to 9; InvalidDayConfig is code 10 but arrives as
        /// sensor byte 16.
        /// </summary>
        public const Int32 None = 0;
        public const Int32 InvalidAccess = 1;
        public const Int32 FlashWriteError = 2;
        public const Int32 FlashReadError = 3;
        public const Int32 TrendInProgress = 4;
        public const Int32 SensorFail = 5;
        public const Int32 TagBusy = 6;
        public const Int32 NoSelftestData = 7;
        public const Int32 NoDamageReport = 8;
        public const Int32 TimezoneNotSet = 9;
        public const Int32 InvalidDayConfig = 10;

        /// <summary>
        /// Byte values 10 to 15 have no entry and take the fallback path.
        /// </summary>
        private static readonly IDictionary<Byte, Tuple<CommandErrorType, int>> _sensorErrorsDict = new Dictionary<Byte, Tuple<CommandErrorType, int>>()
        {
            //Maintenance
            {0, Create(CommandErrorType.Maintenance, None) },
            {1, Create(CommandErrorType.Maintenance, InvalidAccess) },
            {2, Create(CommandErrorType.Maintenance, FlashWriteError) },
            {3, Create(CommandErrorType.Maintenance, FlashReadError) },
            {4, Create(CommandErrorType.Maintenance, TrendInProgress) },
            {5, Create(CommandErrorType.Maintenance, SensorFail) },
            {6, Create(CommandErrorType.Maintenance, TagBusy) },
            {7, Create(CommandErrorType.Maintenance, NoSelftestData) },
            {8, Create(CommandErrorType.Maintenance, NoDamageReport) },
            {9, Create(CommandErrorType.Maintenance, TimezoneNotSet) },
            {16, Create(CommandErrorType.Maintenance, InvalidDayConfig) }
        };

        /// <summary>
        /// Initiate CommandError from sesnor value
        /// </summary>
        /// <returns>The from.</returns>
        /// <param name="sensorValue">Sensor value.</param>
        public static CommandError From(Byte sensorValue)
        {
            // For example, byte 16 gives code 10 with SensorValue 16. Byte 12 gives code None with
            // SensorValue 12.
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
            // An unlisted byte returns the first enumerated entry, the key 0 None entry in this
            // unchanged table, so no exception is raised.
            if (_sensorErrorsDict.ContainsKey(sensorValue))
                return _sensorErrorsDict[sensorValue];
            return _sensorErrorsDict.First().Value;
        }

        /// <summary>
        /// Packs the category and code for one table entry.
        /// </summary>
        private static Tuple<CommandErrorType, int> Create(CommandErrorType errorType, int code)
        {
            return new Tuple<CommandErrorType, int>(errorType, code);
        }
    }
}
