using DRAVEVIO.DataTransferObjects.Enumerations;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    /// <summary>
    /// This is the response form of a filter. The list here is named filterValue, not filterValues,
    /// so name-based mapping will not pair them.
    /// </summary>
    public class FirmwareDeploymentFilterResponseDTO : BaseDTO
    {
        /// <value> Filter TypeCode</value>
        public FirmwareDeploymentFilterType filterType { get; set; }

        /// <value> Deployment deploy date</value>
        public DateTime? deployDate { get; set; }

        /// <value> Filter values list</value>
        public IList<FirmwareDeploymentFilterValueResponseDTO> filterValue { get; set; }
    }
}
