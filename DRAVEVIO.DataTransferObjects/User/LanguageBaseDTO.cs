/*
 * Abstract base holding the language code shared by language DTOs.
 */
namespace DRAVEVIO.DataTransferObjects.User
{
    public abstract class LanguageBaseDTO : BaseDTO
    {
        public string languageCode { get; set; }
    }
}
