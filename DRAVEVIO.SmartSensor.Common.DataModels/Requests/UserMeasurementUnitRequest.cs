using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System.ComponentModel.DataAnnotations;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// No validation attributes apply, so group IDs outside the documented list and free symbol
    /// text are accepted here. The group ID is a plain int rather than an enum.
    /// </summary>
    public class UserMeasurementUnitRequest 
    {

        /// <summary>
        /// Possible values are the following:
        /// 1 Acceleration
        /// 2 Temperature
        /// 4 Velocity
        /// 6 Pressure
        /// 14 Torque 
        ///</summary>  
        public int MeasurementUnitGroupID { get; set; }

        /// <summary>
        /// Possible values:
        ///       1  ISO 
        ///       2  US 
        /// </summary>
        public MeasurementUnitStandard MeasurementUnitStandard { get; set; }

        /// <summary>
        /// Some examples, with reference to UnitMeasurementUnitGroupId as explained above, are the following:
        /// (//Acceleration symbol: mm/s²)
        /// (//Acceleration symbol: m/s²)
        /// 
        /// (//Temperature symbol: F)
        /// (//Temperature symbol: C)
        /// 
        /// (//Velocity symbol: inches/s)
        /// (//Velocity symbol: mm/s)
        /// (//Velocity symbol: m/s)
        /// 
        /// (//Pressure symbol: "Psi")
        /// (//Pressure symbol: "BarG")
        /// 
        /// (//Torque symbol: PSI)
        /// (//Torque symbol: BarG)
        /// 
        /// </summary>
        public string MeasurementUnitSymbol { get; set; }
    }
}
