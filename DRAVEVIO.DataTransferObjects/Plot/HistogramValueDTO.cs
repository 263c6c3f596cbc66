/*
 * A histogram bin that carries an integer value for its range.
 */
namespace DRAVEVIO.DataTransferObjects.Plot
{
    public class HistogramValueDTO : HistogramBinDTO
    {
        public int value { get; set; }
    }
}
