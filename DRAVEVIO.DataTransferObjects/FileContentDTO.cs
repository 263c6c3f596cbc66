/*
 * Carries file content as one string; no path or name travels with it.
 */
namespace DRAVEVIO.DataTransferObjects
{
    public class FileContentDTO : BaseDTO
    {
        public string content { get; set; }
    }
}
