namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants {
    internal static class SensorConstants {
        public const char EndOfFrame = '\r';

        public const string BeginningOfFrame = ":";

        public const string ErrorResponse = ":ER";

        /// <summary>
        /// Each read size is PreValueBytesSize plus the value's characters plus 1: 9+8+1=18,
        /// 9+32+1=42, 9+64+1=74.
        /// </summary>
        public const int ReadFloatRequestSize = 18;

        public const int ReadString64RequestSize = 74;

        public const int ReadString32RequestSize = 42;

        public const int ReadString8RequestSize = 18;

        public const int HeaderSize = 3;

        public const int HeaderAndNumberOfParametersSize = 5;

        public const int PreValueBytesSize = 9;

        public const int MaxStringCharactesSize = 64;

        public const int ReadVariableParameterCount = 3;

        public const int RTCSize = 14;

        public const int FloatSize = 8;

        public const int DoubleDigitSize = 2;

        public const int RFIDStatusSize = 2;

        /// <summary>
        /// Parameter counts and booleans are written as two-character hex strings.
        /// </summary>
        public const string ThreeParameters = "03";

        public const string TwoParameters = "02";

        public const string SingleParameter = "01";

        public const string TrueValue = "01";

        public const string FalseValue = "00";
    }
}
