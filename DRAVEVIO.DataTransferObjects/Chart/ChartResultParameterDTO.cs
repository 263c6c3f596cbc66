using DRAVEVIO.DataTransferObjects;

namespace DRAVEVIO.DataTransferObjects.Chart
{
    /// <summary>
    /// Class <c>ChartResultParameterDTO</c> models the chart controller result parameter attributes.
    /// Inherits from BaseDTO.
    /// </summary>
    public class ChartResultParameterDTO : BaseDTO
    {
        /// <summary>
        /// chart result name
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// chart result value
        /// </summary>
        public string value { get; set; }
    }
}
