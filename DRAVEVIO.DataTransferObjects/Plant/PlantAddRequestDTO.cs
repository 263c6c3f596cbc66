using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Plant
{
   /// <summary>
   /// Adding a plant needs every edit field plus a required uniqueID and organizationID.
   /// </summary>
   public class PlantAddRequestDTO: PlantEditRequestDTO
    {
        /// <value> Plant Unique ID </value>
        [Required]
        public string uniqueID { get; set; }

        /// <value> Organization ID </value>
        [Required]
        public int organizationID { get; set; }
    }
}
