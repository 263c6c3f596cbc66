using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// The enumeration of event log causes.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum EventLogCause
    {
        /// <summary>
        /// Event log cause is Unclassified.
        /// </summary>
        Unclassified = 0,

        /// <summary>
        /// Event log cause is Irrelevant.
        /// </summary>
        Irrelevant = 1,

        ///<summary>
        ///Event log cause is Drive.
        ///</summary>
        Drive = 2,

        ///<summary>
        ///Event log cause is Motor.
        ///</summary>
        Motor = 3,

        ///<summary>
        ///Event log cause is OtherPTC.
        ///</summary>
        OtherPTC = 4,

        ///<summary>
        ///Event log cause is Process.
        ///</summary>
        Process = 5,

        ///<summary>
        ///Event log cause is Ambient.
        ///</summary>
        Ambient = 6,

        ///<summary>
        ///Event log cause is Unclear.
        ///</summary>
        Unclear = 7
    }
}
