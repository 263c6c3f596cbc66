/*
 * Scatter plot identity plus the measurement types placed on the X and Y axes.
 */
using DRAVEVIO.DataTransferObjects.Measurement;
namespace DRAVEVIO.DataTransferObjects.Plot
{

    public class ScatterPlotConfigurationDTO : ScatterPlotResponseDTO
    {
        public MeasurementTypeDTO xAxisMeasurementType { get; set; }
        public MeasurementTypeDTO yAxisMeasurementType { get; set; }
    }
}
