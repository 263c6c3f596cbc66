using DRAVEVIO.DataTransferObjects.User;

namespace DRAVEVIO.DataTransferObjects.Plant
{
    /// <summary>
    /// A plant as returned: base fields plus its ID, owning organization, industry name and unique
    /// ID.
    /// </summary>
    public class PlantResponseDTO : PlantBaseDTO
    {
        /// <value>Plant ID</value>
        public int plantID { get; set; }

        /// <value>Organization object</value>
        public UserOrganizationResponseDTO organization { get; set; }

        /// <value> Industry name of the asset</value>
        public string industryTypeName { get; set; }

        /// <value> Plant Unique ID</value>
        public string uniqueID { get; set; }
    }
}
