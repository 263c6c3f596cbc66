namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// This enumeration must be compatible with the RawDataCollectionRequestType defined in SmartsensorStructs.h of SmartSensorFeature.
    /// Do Not change the value or delete items of this enumeration.
    /// </summary>
    public enum RawDataProcessingType
    {
        FFTGeneration = 0,
        /// <summary>
        /// ReportGeneration is 1 by implicit numbering; add new members only at the end.
        /// </summary>
        ReportGeneration
    }
}
