using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    /// <summary>
    /// deployDate may be null, but filterData is required. An empty filter list still passes
    /// Required.
    /// </summary>
    public class FirmwareDeploymentRequestDTO : BaseDTO
    {
        /// <value> Planned Deploy date</value>
        public DateTime? deployDate { get; set; }

        ///<value> List of Deployment Filter</value>
        [Required]
        public IList<FirmwareDeploymentFilterRequestDTO> filterData { get; set; }
    }
}
