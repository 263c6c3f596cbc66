namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models
{
    using Core.Command;

    public class MSRError : CommandErrorBase
    {
        public MSRErrorType Type { get; }

        /// <summary>
        /// The HTTP status of the failed call, or 0 when none is given.
        /// </summary>
        public int StatusCode { get; }

        public MSRError(MSRErrorType type, int statusCode = 0)
        {
            Type = type;
            StatusCode = statusCode;
        }

        public override string ToString()
        {
            return $"Sensor error : Type {Type}, Code {StatusCode}";
        }
    }

    public enum MSRErrorType
    {
        /// <summary>
        /// Used for every failed call whose status is not 401.
        /// </summary>
        RequestFailed = 0,
        Unauthorized = 1,
    }
}
