using DRAVEVIO.DataTransferObjects.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Data validity flags.
    /// </summary>
    [Newtonsoft.Json.JsonConverter(typeof(ForceDefaultJSONConverter))]
    public enum QualityFlag
    {
        /// <summary>
        /// The value of a measurement is in an abnormal range (Out of sensor operation boundaries or faulty measurement).
        /// </summary>
        OutOfRange = 1,

        /// <summary>
        /// The value of a measurement is out of asset related thresholds or operation boundaries    
        /// </summary>
        OutOfOperationBoundaries = 2,

        /// <summary>
        /// The value of a measurement is unables to be calculated  
        /// </summary>
        UnableToCalculate = 3,

        /// <summary>
        /// The value of a measurement is normal 
        /// </summary>
        Normal = 9
    }
}
