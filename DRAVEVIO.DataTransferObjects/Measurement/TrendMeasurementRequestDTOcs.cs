/*
 * One trend sample in an upload: a required unique ID and creation time, with coded measurement
 * values attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class TrendMeasurementRequestDTO : BaseDTO
    {
        [Required]
        public string uniqueID { get; set; }

        [Required]
        public DateTime measurementCreatedOn { get; set; }

        /// <summary>
        /// trendValues has no [Required], so a null list is accepted.
        /// </summary>
        public IList<MeasurementRequestDTO> trendValues { get; set; }
    }
}
