using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Chart
{
    /// <summary>
    /// Class <c>ChartValuesDTO</c> models the chart controller value attributes.
    /// </summary>
    public class ChartValuesDTO
    {
        /// <summary>
        /// Groups the series values that share one timestamp; the timestamp itself may be null.
        /// </summary>
        public DateTime? timeStamp { get; set; }

        public IList<ChartValueDTO> values { get; set; }
    }
}
