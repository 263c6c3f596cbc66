namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants {
    /// <summary>
    /// Timeout is 0x80, apart from the low progress codes 0x00–0x02.
    /// </summary>
    public enum RFIDStatus {
        ReadNotInvoked = 0x00,
        ReadInProgress = 0x01,
        Valid = 0x02,
        Timeout = 0x80
    }
}
