/*
 * Error carried by sensor exceptions: Code stays -1 until a caller sets it (for example 309 for a
 * failed Lvdau CRC), and ToString prints the type, the code and the internal SensorValue.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    public class CommandError : CommandErrorBase
    {
        public CommandErrorType Type { get; }

        public int Code { get; set; }

        internal byte SensorValue { get; set; }

        public CommandError(CommandErrorType type)
        {
            Type = type;
            Code = -1;
        }

        public override string ToString()
        {
            return $"Sensor error : Type {Type}, Code {Code}, SensorValue {SensorValue}";
        }
    }
}
