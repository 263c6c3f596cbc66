/*
 * Scatter plot result: separate X and Y value series, each a list of measurement values, along
 * with the plot configuration.
 */
using DRAVEVIO.DataTransferObjects.Measurement;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Plot
{
    public class ScatterPlotDataResponseDTO : BaseDTO
    {
        public IList<MeasurementValueResponseDTO> xSeries { get; set; }
        public IList<MeasurementValueResponseDTO> ySeries { get; set; }
        public ScatterPlotConfigurationDTO config { get; set; }
    }
}
