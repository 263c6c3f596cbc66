using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models
{
    /// <summary>
    /// Command error object for Sensor
    /// </summary>
    /// <seealso cref="DRAVEVIO.Connectivity.SDK.Core.Command.CommandErrorBase" />
    public class SmartHMIError : CommandErrorBase
    {
        /// <summary>
        /// Gets the type of the error.
        /// </summary>
        /// <value>The type of the error.</value>
        public SmartHMIErrorType Type { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartHMIError"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public SmartHMIError(SmartHMIErrorType type)
        {
            Type = type;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // Only the error type is shown, so all errors of one type render the same. A value
            // outside the enum prints as its number.
            return $"Sensor error : Type {Type}";
        }
    }
}
