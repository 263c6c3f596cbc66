namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration defining valid application types.
    /// </summary>
    public enum ApplicationType
    {
        /// <summary>
        /// The common sensor application
        /// </summary>
        CommonSensor = 1,

        /// <summary>
        /// The power train application
        /// </summary>
        PowerTrain = 2,
    }
}
