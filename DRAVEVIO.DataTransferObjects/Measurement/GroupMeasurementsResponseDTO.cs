/*
 * Measurements for one asset, named by ID and name, with one entry per measurement type and its
 * values.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class GroupMeasurementsResponseDTO : BaseDTO
    {
        public int assetID { get; set; }
        public string assetName { get; set; }
        public IList<MeasurementsResponseDTO> measurementValues { get; set; }
    }
}
