/*
 * Picks a MeasurementUnitStandard for a measurement unit group, and both members are required. The
 * response type adds the group name and symbol.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserMeasurementUnitRequestDTO : BaseDTO
    {
        [Required]
        public int measurementUnitGroupID { get; set; }

        [Required]
        public MeasurementUnitStandard measurementUnitStandard { get; set; }
    }
}
