using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.SensorType;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    /// <summary>
    /// The response form adds display data for the measurement type: code, name, unit group, data
    /// type, precision, cumulative flag and list position. It also adds the configuration profiles
    /// the type belongs to and its related asset type. measurementTypeID and the flags come from
    /// the base class.
    /// </summary>
    public class FirmwareMeasurementTypeResponseDTO : FirmwareMeasurementTypeBaseDTO
    {
        /// <value> Measurement type code of suggested type</value>
        public string measurementTypeCode { get; set; }

        /// <value> Measurement type name of suggested type</value>
        public string measurementTypeName { get; set; }

        /// <value> Measurement Unit Group object </value>
        public MeasurementUnitGroupDTO measurementUnitGroup { get; set; }

        /// <value> Measurement type data type of suggested type</value>
        public string measurementTypeDataType { get; set; }

        /// <value> Measurement type precision</value>
        public int measurementTypePrecision { get; set; }

        /// <value> Flag that indicates the measurement cumulative </value>
        public bool isCumulative { get; set; }

        /// <value> The sequence number of the measurement type in the list </value>
        public int measurementTypeSequenceNo { get; set; }

        /// <value> The list of configuration profiles that the measurement is part of </value>
        public IList<ConfigurationProfileDTO> configurationProfiles { get; set; }

        /// <value> The asset type ID of related measurement</value>
        public int assetTypeID { get; set; }

        /// <value> The asset type name of related measurement</value>
        public string assetTypeName { get; set; }

        /// <value> The asset type description of related measurement</value>
        public string assetTypeDescription { get; set; }
    }
}
