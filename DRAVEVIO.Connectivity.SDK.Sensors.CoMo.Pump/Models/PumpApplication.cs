namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    /// <summary>
    ///  Choose the Application of the device from below available types only.
    /// </summary>
    public enum PumpApplication
    {
        /// <summary>
        /// Choose PumpApplication.HVAC only in case of ML duty type PumpDutyType.Circulator.
        /// </summary>
        HVAC,
        /// <summary>
        /// Choose PumpApplication.Wastewater only in case of ML duty type PumpDutyType.Mud.
        /// </summary>
        Wastewater,
        /// <summary>
        /// Choose PumpApplication.Chemical only in case of ML duty type PumpDutyType.ChemicalDuty.
        /// </summary>
        Chemical,
        /// <summary>
        /// Choose PumpApplication.Paper only in case of ML duty type PumpDutyType.Pulp or PumpDutyType.PaperStock.
        /// </summary>
        Paper,
        /// <summary>
        /// Choose PumpApplication.Metal only in case of ML duty type PumpDutyType.SlurryMetal.
        /// </summary>
        Metal,
        /// <summary>
        /// Choose PumpApplication.Steel only in case of ML duty type PumpDutyType.SlurrySteel.
        /// </summary>
        Steel,
        /// <summary>
        /// Choose PumpApplication.Power only in case of ML duty type PumpDutyType.SlurryPower.
        /// </summary>
        Power,
        /// <summary>
        /// Choose PumpApplication.Food only in case of ML duty type PumpDutyType.Food.
        /// </summary>
        Food,
        /// <summary>
        /// Choose PumpApplication.Solar only in case of ML duty type PumpDutyType.Solar.
        /// </summary>
        Solar,
        /// <summary>
        /// Choose PumpApplication.Others only in case of ML duty type PumpDutyType.Others. 
        /// </summary>
        Others = 0xFF
    }
}
