/// <summary>
/// EcmDrive specific error model.
/// </summary>

using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    /// <summary>
    /// Represents EcmDrive specific error model.
    /// </summary>
    public class EcmError : CommandErrorBase
    {
        public EcmErrorType Type { get; set; }

        public EcmError(EcmErrorType type)
        {
            Type = type;
        }

        public override string ToString()
        {
            // Only the type is reported, for example "Sensor error : Type CheckSumMismatch".
            return $"Sensor error : Type {Type}";
        }
    }
}
