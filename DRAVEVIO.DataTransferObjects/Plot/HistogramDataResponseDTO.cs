/*
 * Histogram result: per-bin values paired with the histogram configuration.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Plot
{
    public class HistogramDataResponseDTO : BaseDTO
    {
        public IList<HistogramValueDTO> values { get; set; }
        public HistogramConfigurationDTO config { get; set; }
    }
}
