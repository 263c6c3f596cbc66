namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants {
    /// <summary>
    /// No state uses 0x11. The trailing names are aliases of the states above, so a switch can list
    /// only one name per value.
    /// </summary>
    public enum ShowOffState : byte {
        None = 0x00,
        Idle = 0x01,
        FCReadRFIDM1 = 0x02,
        FCRemoveM1 = 0x03,
        FCReadRFIDM2 = 0x04,
        FCRemoveM2= 0x05,
        RemoveM1M2 = 0x06,
        ClearStorage = 0x07,
        Measurements = 0x08,
        ContinuousTemperature = 0x09,
        AssemblyM1M2 = 0x0A,
        SaveDataM1 = 0x0B,
        SaveDataM2 = 0x0C,
        SaveDataM0 = 0x0D,
        ResultsReady = 0x0E,
        ACRemoveM1 = 0x0F,
        ACRemoveM2 = 0x10,
        NDETemperatureMeasurement = 0x12,
        DETemperatureMeasurement = 0x13,
        TurnOnDevice = None, RemoveActiveCouplingM1 = ACRemoveM1, RemoveActiveCouplingM2 = ACRemoveM2, PlaceLaserOnShaft = ContinuousTemperature,
        PlaceLaserBeanNDE = NDETemperatureMeasurement, PlaceLaserBeamDE = DETemperatureMeasurement, BlinkingLEDs = Measurements
    }
}
