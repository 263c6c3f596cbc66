namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants {
    /// <summary>
    /// Unlock is 0 and lock is 1; keep these numeric values fixed.
    /// </summary>
    public enum ButtonRequest {
        UnlockButton = 0,
        LockButton = 1
    }
}
