using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    /// <summary>
    /// A unit group together with every unit listed for it.
    /// </summary>
    public class MeasurementUnitGroupResponseDTO : BaseDTO
    {
        /// <value> Unit group object</value>
        public MeasurementUnitGroupDTO measurementUnitGroup { get; set; }
        /// <value> List of Measurement unit</value>
        public IList<MeasurementUnitResponseDTO> measurementUnits { get; set; }
    }
}
