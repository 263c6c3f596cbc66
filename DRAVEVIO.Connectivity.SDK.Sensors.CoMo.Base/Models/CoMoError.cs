/*
 * Describes a sensor command failure as an error type plus an error code, defaulting the code to
 * Unknown when the caller supplies none, and formats both into one readable string.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <inheritdoc/>
    public class CoMoError : CommandErrorBase
    {
        public CoMoErrorType Type { get; }
      
        /// <summary>
        /// Gets the command error code.
        /// </summary>
        public CoMoErrorCode CommandErrorCode { get; }

        public CoMoError(CoMoErrorType type, CoMoErrorCode commandErrorCode=CoMoErrorCode.Unknown)
        {
            Type = type;
            CommandErrorCode = commandErrorCode;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return $"Sensor error : Type {Type}, Code {CommandErrorCode}";
        }
    }
}
