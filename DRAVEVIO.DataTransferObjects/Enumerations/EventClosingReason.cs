using System.ComponentModel;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// The available closing reasons for a warning or alarm event.
    /// </summary>
    public enum EventClosingReason
    {
        /// <summary>
        /// The event was dismissed without a reason.
        /// </summary>
        [Description("Dismiss")]
        Dismiss = 1,

        /// <summary>
        /// The event was considered a false alarm.
        /// </summary>
        [Description("False alarm")]
        FalseAlarm = 2,

        /// <summary>
        /// The event was solved through corrective action, for example by carrying out maintenance work.
        /// </summary>
        [Description("Corrected")]
        Corrected = 3,

        /// <summary>
        /// The event was automatically dismissed by the system after a certain amount of time has passed. This value cannot be set manually.
        /// </summary>
        [Description("Automatically dismissed")]
        Auto = 4
    }    
}
