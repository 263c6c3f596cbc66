/*
 * Histogram identity plus its setup: the measurement type that is binned, the type aggregated per
 * bin, and the bin list.
 */
using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.Measurement;

namespace DRAVEVIO.DataTransferObjects.Plot
{

    public class HistogramConfigurationDTO : HistogramResponseDTO
    {
        public MeasurementTypeDTO binMeasurementType { get; set; }
        public MeasurementTypeDTO aggregationMeasurementType { get; set; }
        public IList<HistogramBinDTO> bins { get; set; }
    }
}
