/*
 * One deployment filter in a request, made of a filter type and a list of values for that type.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    /// <summary>
    /// filterValues carries [Required], so a null list fails validation; an empty list still
    /// passes.
    /// </summary>
    public class FirmwareDeploymentFilterRequestDTO : BaseDTO
    {
        /// <value> Filter TypeCode</value>
        [Required]
        public FirmwareDeploymentFilterType filterType { get; set; }

        /// <value> Filter values list</value>
        [Required]
        public IList<FirmwareDeploymentFilterValueRequestDTO> filterValues { get; set; }
    }
}
