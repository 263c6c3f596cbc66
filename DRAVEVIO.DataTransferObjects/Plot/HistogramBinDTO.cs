/*
 * One histogram bin: a value range and its position in the order.
 */
namespace DRAVEVIO.DataTransferObjects.Plot
{
    public class HistogramBinDTO : BaseDTO
    {
        public double valueFrom { get; set; }
        public double valueTo { get; set; }
        public int orderNo { get; set; }
    }
}
