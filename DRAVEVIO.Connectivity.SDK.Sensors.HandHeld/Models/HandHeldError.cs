/*
 * Carries a handheld sensor failure as a CommandErrorBase, with a fixed error type, a settable
 * numeric code and an internal raw sensor byte.
 */
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public class HandHeldError : CommandErrorBase
    {
        public HandHeldErrorType Type { get; }

        public int Code { get; set; }

        internal byte SensorValue { get; set; }

        public HandHeldError(HandHeldErrorType type)
        {
            Type = type;
            // Code stays -1 until a caller assigns one, so ToString shows -1 for errors built
            // without a code.
            Code = -1;
        }


        public override string ToString()
        {
            return $"Sensor error : Type {Type}, Code {Code}";
        }
    }
}
