namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums
{
    /// <summary>
    /// Not in volume order: 60, 120 and 250 ml follow 2000 ml, so comparing byte values does not
    /// compare volumes.
    /// </summary>
    public enum SALTCartridgeSize : byte
    {
        /// <summary>
        /// Not defined
        /// </summary>
        NoLC = 0x00, 
        /// <summary>
        /// 500 ml
        /// </summary>
        LC500 = 0x01, 
        /// <summary>
        /// 750 ml
        /// </summary>
        LC750 = 0x02, 
        /// <summary>
        /// 1000 ml
        /// </summary>
        LC1000 = 0x03, 
        /// <summary>
        /// 1500 ml
        /// </summary>
        LC1500 = 0x04, 
        /// <summary>
        /// 2000 ml
        /// </summary>
        LC2000 = 0x05, 
        /// <summary>
        /// 60 ml
        /// </summary>
        LC60 = 0x06, 
        /// <summary>
        /// 120 ml
        /// </summary>
        LC120 = 0x07, 
        /// <summary>
        /// 250 ml
        /// </summary>
        LC250 = 0x08, 
    }
}
