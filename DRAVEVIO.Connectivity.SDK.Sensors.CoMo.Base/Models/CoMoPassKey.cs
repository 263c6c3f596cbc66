namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Represents passkey of CoMo
    /// </summary>
    public class CoMoPasskey
    {
        /// <summary>
        /// Gets or Sets if the command was from the user.
        /// </summary>
        public byte UserRequest { get; set; }
        /// <summary>
        /// Gets or Sets if the sensor sent this command.
        /// </summary>
        public byte SensorReply { get; set; }
        /// <summary>
        /// Gets or Sets the role bit field.
        /// </summary>
        public byte Role { get; set; }
        /// <summary>
        /// Gets or Sets the passkey
        /// </summary>
        public byte[] Passkey { get; set; }
        /// <summary>
        /// Gets or Sets the lock out timer.
        /// </summary>
        public uint LockoutTime { get; set; }
    }
}
