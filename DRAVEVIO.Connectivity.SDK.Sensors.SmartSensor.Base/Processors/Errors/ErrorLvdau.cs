/*
 * Translates the error byte of an LVDAU error reply into a CommandError carrying an error
 * category, an SDK error code and the original byte. The lookup table maps each known byte to a
 * category and code. Most entries use the LVDAU codes declared here, but a few bytes are reported
 * under the hardware or auth categories with their own numeric codes. An unknown byte falls back
 * to the first table entry, so From always returns an error object.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Errors
{

    /// <summary>
    /// Provide all the list of LVDAU process and it's error code
    /// </summary>
    public class ErrorLvdau
    {
        /// <summary>
        /// SDK error codes for the LVDAU category. They are separate from the sensor byte values,
        /// which are the dictionary keys below.
        /// </summary>
        public const Int32 Unknown = 0;
        public const Int32 BadSampleCount = 300;
        public const Int32 BadFrameType = 301;
        public const Int32 BufferOverrun = 302;
        public const Int32 TrendInProgress = 303;
        public const Int32 BadSensorType = 304;
        public const Int32 BadSubcommand = 305;
        public const Int32 BadProcessedType = 306;
        public const Int32 RtcNotSet = 307;
        public const Int32 NoFlashData = 308;
        public const Int32 ChecksumFailed = 309;
        public const Int32 HeaderLengthMismatch = 310;
        public const Int32 InvalidTimestamp = 311;
        public const Int32 NameplateNotSet = 312;
        public const Int32 NameplateConfig = 313;
        public const Int32 InvalidSession = 314;
        public const Int32 SequenceMismatch = 315;
        public const Int32 InvalidData = 316;
        public const Int32 WriteNameplateFail = 317;
        public const Int32 EmptyData = 138;
        public const Int32 MotorOff = 319;
        public const Int32 MotorNotCalibrated = 320;
        public const Int32 InputParameterError = 321;
        public const Int32 ReadFirmwareFail = 322;
        public const Int32 ReadNameplateFail = 323;

        /// <summary>
        /// Sensor bytes 7, 8 and 9 are reported as Hardware errors and byte 14 as an Auth error
        /// instead of Lvdau. Callers that switch on the category must handle those categories too.
        /// </summary>
        private static readonly IDictionary<Byte, Tuple<CommandErrorType, int>> _sensorErrorsDict = new Dictionary<Byte, Tuple<CommandErrorType, int>>()
        {
            //LVDAU
            {0, Create(CommandErrorType.Lvdau, Unknown) },
            {1, Create(CommandErrorType.Lvdau, BadSampleCount) },
            {2, Create(CommandErrorType.Lvdau, BadFrameType) },
            {3, Create(CommandErrorType.Lvdau, BufferOverrun) },
            {4, Create(CommandErrorType.Lvdau, TrendInProgress) },
            {5, Create(CommandErrorType.Lvdau, BadSensorType) },
            {6, Create(CommandErrorType.Lvdau, BadSubcommand) },
            {7, Create(CommandErrorType.Hardware, 205) },
            {8, Create(CommandErrorType.Hardware, 204) },
            {9, Create(CommandErrorType.Hardware, 201) },
            {10, Create(CommandErrorType.Lvdau, BadProcessedType) },
            {11, Create(CommandErrorType.Lvdau, RtcNotSet) },
            {12, Create(CommandErrorType.Lvdau, NoFlashData) },
            {13, Create(CommandErrorType.Lvdau, ChecksumFailed) },
            {14, Create(CommandErrorType.Auth, 102) },
            {15, Create(CommandErrorType.Lvdau, HeaderLengthMismatch) },
            {16, Create(CommandErrorType.Lvdau, InvalidTimestamp) },
            {17, Create(CommandErrorType.Lvdau, NameplateNotSet) },
            {18, Create(CommandErrorType.Lvdau, NameplateConfig) },
            {19, Create(CommandErrorType.Lvdau, InvalidSession) },
            {20, Create(CommandErrorType.Lvdau, SequenceMismatch) },
            {21, Create(CommandErrorType.Lvdau, MotorOff) },
            {22, Create(CommandErrorType.Lvdau, MotorNotCalibrated) },
            {23, Create(CommandErrorType.Lvdau, InputParameterError) },
        };

        /// <summary>
        /// Initiate CommandError from sesnor value
        /// </summary>
        /// <returns>The from.</returns>
        /// <param name="sensorValue">Sensor value.</param>
        public static CommandError From(Byte sensorValue)
        {
            // For example, byte 2 yields category Lvdau, code 301 and SensorValue 2. Byte 7 yields
            // category Hardware with code 205.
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
            // A byte missing from the table yields the first enumerated entry, which in this
            // table, filled in order and never changed, is key 0 with Unknown. SensorValue still
            // keeps the real byte.
            if (_sensorErrorsDict.ContainsKey(sensorValue))
                return _sensorErrorsDict[sensorValue];
            return _sensorErrorsDict.First().Value;
        }

        /// <summary>
        /// Only shortens the table entries above.
        /// </summary>
        private static Tuple<CommandErrorType, int> Create(CommandErrorType errorType, int code)
        {
            return new Tuple<CommandErrorType, int>(errorType, code);
        }
    }
}
