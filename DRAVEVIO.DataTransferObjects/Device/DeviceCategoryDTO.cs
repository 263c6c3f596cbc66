namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// Class <c>DeviceCategoryDTO</c> models the devices controller attributes
    /// Inherits from BaseDTO.
    /// </summary>
    public class DeviceCategoryDTO : BaseDTO
    {
        /// <summary>
        /// the unique identifier for the category
        /// </summary>
        public int deviceCategoryID { get; set; }
        /// <summary>
        /// device category name
        /// </summary>
        public string deviceCategoryName { get; set; }
    }
}
