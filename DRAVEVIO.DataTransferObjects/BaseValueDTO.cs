/*
 * Adds one string value to BaseDTO; key-value and value requests inherit it.
 */
namespace DRAVEVIO.DataTransferObjects
{
    public abstract class BaseValueDTO : BaseDTO
    {
        public string value { get; set; }
    }
}
