namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants {
    public enum Scenario : byte {
        EmergencyFlashingFirmware = 0,
        SensorReading = 1,
        Peenya = 2,
        ShowOffFullCommisioning = 3,
        ShowOffAdHoc = 4,
        /// <summary>
        /// An alias of ShowOffAdHoc (4), not a separate scenario.
        /// </summary>
        Advanced_Measurement = ShowOffAdHoc
    }
}
