/*
 * Response counterpart of the key-value request, declaring its own key beside the inherited value.
 */
namespace DRAVEVIO.DataTransferObjects
{
    public class KeyValueResponseDTO : BaseValueDTO
    {
        public string key { get; set; }

    }
}
