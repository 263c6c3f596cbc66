namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants {
    internal static class ModuleTypeExtensions {
        /// <summary>
        /// Hex of the enum value, padded to the width of its underlying type; for example, a
        /// byte-based 10 gives "0A".
        /// </summary>
        public static string GetValue(this ModuleType module) => module.ToString("X");
    }
}
