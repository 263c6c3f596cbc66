/*
 * A measurement type's metadata together with its list of individual recorded values.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementsResponseDTO : MeasurementTypeDTO
    {
        public List<MeasurementValueResponseDTO> measurements { get; set; }
    }
}
