namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// Validation of a firmware version text such as "3.0.1.7".
    /// </summary>
    public static class FirmwareVersionRegEx
    {
        public const string Regex = @"^\d+(\.\d+){0,3}$";
        public const string ErrorMessage = "Firmware version must be up to four numbers separated by dots.";
    }
}
