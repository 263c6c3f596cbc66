namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    /// <summary>
    /// The type of application of the pump.
    /// </summary>
    public enum PumpType
    {
        /// <summary>
        /// The pump is a centrifugal pump.
        /// </summary>
        Centrifugal,
        /// <summary>
        /// The pump is a different one from centrifugal. Please choose PumpCategory.Other:PumpDutyTypeOther.ChemicalDuty to be able to obtain pump “chemical duty alerts”. In this case the user should input the flag PumpDutyTypeOther for the alerts to be activated. 
        /// </summary>
        Other,
    }
}
