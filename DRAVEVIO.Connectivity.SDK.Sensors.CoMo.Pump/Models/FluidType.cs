namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    /// <summary>
    /// The fluid type options
    /// </summary>
    public enum FluidType
    {
        /// <summary>
        /// This option should be used when the pumping media in a clear water pump is water. In all other cases use FluidType.Others with FluidMachineLearningTemplates.CentrifugalClearWater ML template. 
        /// </summary>
        Water,
        /// <summary>
        /// Please choose FluidType.Others with PumpDutyType.ChemicalDuty ML template. 
        /// </summary>
        ChemicalProduct,
        /// <summary>
        /// Please choose only if the pump is actually a petroleum product pump.
        /// </summary>
        PetroleumProduct,
        /// <summary>
        /// Please choose to pass a correct ML template in the Parameters property of the CoMoPumpNameplate. See FluidMachineLearningTemplates for being able to choose the correct ML capabilities of the selected fluid. Please refer to the User Manual for further clarification.
        /// </summary>
        Others,
    }
}
