namespace DRAVEVIO.DataTransferObjects
{
    /// <summary>
    /// Nothing here keeps relativePath, absolutePath and fileName consistent with each other;
    /// callers must set all three.
    /// </summary>
    public class FilePathDTO : BaseDTO
    {
        /// <summary>
        /// Relative path of file based on the parent folder's root. 
        /// Should include subfolders from parent's root folder
        /// </summary>
        public string relativePath { get; set; }
        /// <summary>
        /// Absolute path of file
        /// </summary>
        public string absolutePath { get; set; }
        /// <summary>
        /// File name which includes the file extension
        /// </summary>
        public string fileName { get; set; }
    }
}
