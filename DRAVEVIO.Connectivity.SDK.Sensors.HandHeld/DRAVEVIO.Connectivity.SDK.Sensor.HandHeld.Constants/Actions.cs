namespace DRAVEVIO.Connectivity.SDK.Sensor.HandHeld.Constants {
    /// <summary>
    /// Each action is the frame start ":" plus a two-letter code, the same shape as
    /// SensorConstants.ErrorResponse ":ER".
    /// </summary>
    internal static class Actions {
        public const string WriteRealTimeClock = ":SC";

        public const string ReadRealTimeClock = ":GC";

        public const string WriteVariable = ":SV";

        public const string ReadVariable = ":GV";

        public const string VariableValue = ":VV";

        public const string GetState = ":GS";

        public const string NextState = ":NS";

        public const string BlockButton = ":LB";

        public const string SkipRFIDTag = ":SR";

        public const string RetakeMeasurement = ":RM";

        public const string RestartScenario = ":RC";

        public const string ReadRFIDTag = ":RR";

        public const string ReadRFIDInfo = ":GR";

        public const string AbortRFIDRead = ":AR";

        public const string ProcessResult = ":PR";

        public const string EnableContinuousTemperature = ":ET";

        public const string DisableContinuousTemperature = ":DT";

        public const string GetObjectTemperature = ":GT";

        public const string SaveObjectTemperature = ":ST";

        public const string GetLastMeasurement = ":GL";

        public const string TurnOffDevice = ":OF";
    }
}
