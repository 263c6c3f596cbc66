/*
 * Per-asset listing: an asset ID with one entry per measurement type, each holding its raw values.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementsListResponseDTO : BaseDTO
    {
        public int assetID { get; set; }

        public IList<MeasurementsResponseDTO> measurementTypeList { get; set; }

    }
}
