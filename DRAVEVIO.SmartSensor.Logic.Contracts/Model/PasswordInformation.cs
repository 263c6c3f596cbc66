namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    /// <summary>
    /// Password rules as plain values; nothing in this class enforces them.
    /// </summary>
    public class PasswordInformation
    {
        public string DefaultPasskey { get; set; }
        public int MinPasswordLength { get; set; }
        public int MaxPasswordLength { get; set; }
        public bool IsNumericPassword { get; set; }
        public bool IsAidSupported { get; set; }
    }
}
