/*
 * Pairs a string key with the inherited string value for a request.
 */
namespace DRAVEVIO.DataTransferObjects
{
    public class KeyValueRequestDTO : BaseValueDTO
    {
        public string key { get; set; }

    }
}
