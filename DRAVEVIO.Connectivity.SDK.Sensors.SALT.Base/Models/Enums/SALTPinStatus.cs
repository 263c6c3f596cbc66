namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums
{
    /// <summary>
    /// Byte values 0x00 to 0x07 with no gaps; a cast from a higher byte still succeeds and yields a
    /// value with no named member.
    /// </summary>
    public enum SALTPinStatus : byte
    {
        /// <summary>
        /// No PIN required been sent and the Device is waiting for a PIN.
        /// </summary>
        Unused = 0x00,
        /// <summary>
        /// Mobile device has been sent a PIN and the device is transmitting an ACK.
        /// </summary>
        SendPin = 0x01,
        /// <summary>
        /// Device is requesting a PIN.
        /// </summary>
        RequestPin = 0x02,
        /// <summary>
        /// Device is communicating a PIN.
        /// </summary>
        SetPin = 0x03,
        /// <summary>
        /// PIN was correct.
        /// </summary>
        PinOk = 0x04,
        /// <summary>
        /// PIN was incorrect.
        /// </summary>
        PinInvalid = 0x05,
        /// <summary>
        /// PIN was incorrect and the max retry error limit was not fulfilled.
        /// </summary>
        MaxTryError = 0x06,
        /// <summary>
        /// Device is blocked and client should wait for a certain amount of time.
        /// </summary>
        Blocked = 0x07,
    }
}
