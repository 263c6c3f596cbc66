using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models
{
    /// <summary>
    /// Error holder class for DFU Device.
    /// </summary>
    public class DFUError : CommandErrorBase
    {
        /// <summary>
        /// Gets the error type.
        /// </summary>
        public DFUDeviceErrorType Type { get; }

        /// <summary>
        /// Gets the error code that returned from the sensor.
        /// </summary>
        public ResponseCodes CommandErrorCode { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DFUError"/> class.
        /// </summary>
        /// <param name="type">Error type.</param>
        /// <param name="commandErrorCode">Error code.</param>
        public DFUError(DFUDeviceErrorType type, ResponseCodes commandErrorCode = ResponseCodes.Invalid)
        {
            // Type is always required; the sensor response code is optional.
            Type = type;
            // When no code is given, this stays ResponseCodes.Invalid.
            CommandErrorCode = commandErrorCode;
        }

        /// <summary>
        /// Converts error type to string.
        /// </summary>
        /// <returns>Returns the string that shows the error.</returns>
        public override string ToString()
        {
            // Example output: "Sensor error : Type CrcMismatch, Code Invalid".
            return $"Sensor error : Type {Type}, Code {CommandErrorCode}";
        }
    }
}
