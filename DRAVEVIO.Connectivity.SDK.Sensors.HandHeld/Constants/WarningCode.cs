namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants {
    /// <summary>
    /// Only None (0) counts as no warning in HandHeldSensorState.HasWarning; keep the codes 1–16
    /// fixed.
    /// </summary>
    public enum WarningCode {
        None = 0,
        ButtonPressedWhileReadingTag = 1,
        ButtonPressedWithoutRemovingM1 = 2,
        ButtonPressedWithoutRemovingM2 = 3,
        ButtonPressedWithoutRemovingModules = 4,
        ButtonPressedWithoutAttachingM1 = 5,
        ButtonPressedWithoutAttachingM2 = 6,
        ButtonPressedWithoutAttachingModules = 7,
        ButtonPressedWhileAccessingUsb = 8,
        ButtonPressedWhileTransferringResult = 9,
        NoRfConnectivityM1 = 10,
        NoRfConnectivityM2 = 11,
        NoRfConnectivityModules = 12,
        ScenarioFsmReset = 13,
        ButtonPressedWhileLocked = 14,
        UsbConnected = 15,
        UsbDisconnected = 16
    }
}
