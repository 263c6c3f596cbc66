/*
 * One validation finding: the field it concerns, a title, a description and a level string.
 */
namespace DRAVEVIO.DataTransferObjects.Marketplace
{
    public class ValidationModelResponseDTO : BaseDTO
    {
        public string field { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string level { get; set; }
    }
}
