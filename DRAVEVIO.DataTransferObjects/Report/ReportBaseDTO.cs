/*
 * Shared report fields: an optional asset and organization, a type ID, a comment, an optional date
 * range and a unit standard.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Report
{
    public abstract class ReportBaseDTO : BaseDTO
    {
        public int? assetID { get; set; }
        /// <summary>
        /// As a non-nullable int, typeID meets [Required] even when it is zero.
        /// </summary>
        [Required]
        public int typeID { get; set; }
        public string comment { get; set; }
        public DateTime? reportStartDate { get; set; }
        public DateTime? reportEndDate { get; set; }
        public int? organizationID { get; set; }
        public MeasurementUnitStandard unitStandard { get; set; }
    }
}
